/*
 * Saves a model's stickers (descendants that carry a PooledGameObject) as XML in a PlayerPrefs
 * string, restores them from object pools, counts them and returns them to their pools. Saving and
 * loading both make the rigidbody kinematic and zero the model's world position and rotation while
 * they work, so the local transforms written and later applied relate to an unrotated model; the
 * saved transform is then put back. Each sticker record holds its name without "(Clone)", its
 * local position, scale and Euler rotation, and its parent's name. On load, the name plus "Pool"
 * finds the GameObject that holds the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

// Methods for adding and manipulating stickers (decals)
public static class Sticker
{	
	public static void RemoveAllStickers(GameObject gameObject)
	{
		// Stickers are collected first, so ReturnToPool never runs while the transform children
		// are still being enumerated.
		List<PooledGameObject> removeList = new List<PooledGameObject>();
		RemoveStickersRecursive(gameObject, removeList);
		foreach(PooledGameObject sticker in removeList)
		{			
			sticker.ReturnToPool();
		}
	}
	
	private static void RemoveStickersRecursive(GameObject gameObject, List<PooledGameObject> removeList)
	{
		foreach(Transform t in gameObject.transform)
		{
			RemoveStickersRecursive(t.gameObject, removeList);
		}
		
		// Unlike SaveStickersRecursive, this checks the starting object itself too, so a root that
		// carries PooledGameObject is also returned.
		PooledGameObject gp = gameObject.GetComponent<PooledGameObject>();
		if(gp) {
			removeList.Add(gp);
		}

	}
	
	public static void ClearStickerFile(string stickerFile)
	{
		// LoadStickers treats an empty value as "no stickers saved".
		PlayerPrefs.SetString(stickerFile, String.Empty);
	}
	
	static bool SaveStickersRecursive(XmlDocument xmlDoc, XmlNode stickerListNode, Transform transform)
	{
		// Returns true if any descendant has a PooledGameObject. Nested stickers are recorded too,
		// each with its own immediate parent's name, and the starting transform itself is never
		// written.
		bool hasStickers = false;
		foreach(Transform t in transform)
		{
			if(SaveStickersRecursive(xmlDoc, stickerListNode, t))
				hasStickers = true;
		 
			if(t.gameObject.GetComponent<PooledGameObject>()) 
			{
				hasStickers = true;
				XmlNode stickerNode = xmlDoc.CreateNode(XmlNodeType.Element, "sticker", String.Empty);
				string parentName = t.parent.name;
				
				XmlNode nameNode = xmlDoc.CreateNode(XmlNodeType.Element, "name", String.Empty);
				// Removing "(Clone)" makes the stored name match the name+"Pool" lookup in
				// LoadStickers.
				nameNode.InnerText = t.gameObject.name.Replace("(Clone)",String.Empty);
				stickerNode.AppendChild(nameNode);
				
				XmlNode positionNode = XmlFileManager.GetNodeFromVector3(xmlDoc,"position",t.localPosition);
				stickerNode.AppendChild(positionNode);
				
				XmlNode scaleNode = XmlFileManager.GetNodeFromVector3(xmlDoc,"scale",t.localScale);
				stickerNode.AppendChild(scaleNode);
				
				XmlNode rotationNode = XmlFileManager.GetNodeFromVector3(xmlDoc,"rotation",t.localEulerAngles);
				stickerNode.AppendChild(rotationNode);
				
				XmlNode parentNode = xmlDoc.CreateNode(XmlNodeType.Element, "parent", String.Empty);
				parentNode.InnerText = parentName;
				stickerNode.AppendChild(parentNode);
				
				stickerListNode.AppendChild(stickerNode);
			}
		}
		
		return hasStickers;
	}
	
	// stickerFile is a PlayerPrefs keyname (The prefs in which stickers will be stored)
	public static void SaveStickers(GameObject gameObject, string stickerFile) 
	{
		// This function serializes the Sticker children transform hierarchy into an XML string
		XmlDocument xmlDoc = new XmlDocument();
		// The stickerlist element is filled by the recursion and only then appended to the
		// document as its root.
		XmlNode rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "stickerlist", String.Empty);
		
		//////////////////////////////////////////////////////////////////
		// Remember our transorm, and clear it while we look at the model.
		//////////////////////////////////////////////////////////////////

		gameObject.rigidbody.isKinematic = true;
		// These world values are restored after the XML is written.
		Vector3 savedEulerAngles = gameObject.transform.eulerAngles;
		Vector3 savedPosition = gameObject.transform.position;
			
		gameObject.transform.eulerAngles = Vector3.zero;
		gameObject.transform.position = Vector3.zero;

		//////////////////////////////////////////////////////////////////
		// With transform angles cleared, save the positions & angles of stickers relative to parent model
		// At load time, we will find the model apply sticker positions relatively
		// If we don't clear transform, applying sticker positions may cause a net rotation of stickers
		//////////////////////////////////////////////////////////////////
		
		bool hasStickers = SaveStickersRecursive(xmlDoc, rootNode, gameObject.transform);
		xmlDoc.AppendChild(rootNode);
		
		// With no stickers, an empty string is stored, so LoadStickers returns at once.
		if(hasStickers)
			PlayerPrefs.SetString(stickerFile, xmlDoc.OuterXml);
		else
			PlayerPrefs.SetString(stickerFile, String.Empty);
		
		
		//////////////////////////////////////////////////////////////////
		// Restore tranform we saved and cleared
		//////////////////////////////////////////////////////////////////
		if(gameObject.transform.eulerAngles.magnitude != 0)
		{
			// The rotation should still be zero here; this only logs and does not stop the
			// restore.
			Debug.LogError("SaveStickers ERROR: gameobject has rotated while loading! "+gameObject.name + ":" +gameObject.transform.eulerAngles.ToString());
		}

		gameObject.transform.eulerAngles = savedEulerAngles;
		gameObject.transform.position = savedPosition;
		
		gameObject.rigidbody.isKinematic = false;
	}

	static Transform FindTransform(GameObject gameObject, string parentName)
	{
		// The search is depth-first, with children before the node itself, so the first match in
		// child order wins, the starting object can match, and null means no match.
		Transform found = null;
		foreach(Transform t in gameObject.transform)
		{
			found = FindTransform(t.gameObject, parentName);
			if(found != null) 
				return found;
		}
		
		if(found == null && gameObject.name == parentName)
			found = gameObject.transform;
		
		return found;
	}

	// stickerFile is a PlayerPrefs keyname (An XML blob containing stickers is expected for the value of that key)
	public static void LoadStickers(GameObject gameObject, string stickerFile)
	{
		string saveString = PlayerPrefs.GetString(stickerFile);
		// PlayerPrefs.GetString returns an empty string for a missing key, so a key that was never
		// saved also loads nothing.
		if(saveString == String.Empty)
			return;
		
		using(var reader = new System.IO.StringReader(saveString))
		{
			XDocument xdoc = XDocument.Load(reader);
			IEnumerable<XElement> stickers = from el in xdoc.Descendants("sticker") select el;
			if(stickers == null) 
			{
				Debug.Log("Sticker file contains no stickers");
				return;
			}
			
			gameObject.rigidbody.isKinematic = true;
			
			////////////////////////////////////////////////////
			// Save transform rotation and set raw stickers at 0,0,0 (without rotation)
			// This allows us to get stickers applied via relative offsets
			////////////////////////////////////////////////////
			Vector3 savedPosition = gameObject.transform.position; 
			Vector3 savedEulerAngles = gameObject.transform.eulerAngles;
			gameObject.transform.position = Vector3.zero;
			gameObject.transform.eulerAngles = Vector3.zero;
			
			foreach(XElement stickerListElement in stickers)
			{
				string stickerName = String.Empty;
				Vector3 stickerPosition = Vector3.zero;
				Vector3 stickerScale = Vector3.zero;
				Vector3 stickerRotation = Vector3.zero;	
				// Without a parent element the sticker goes on the model root, and without a scale
				// element its scale stays zero.
				Transform stickerParent = gameObject.transform;
				
				foreach(XElement stickerParameter in stickerListElement.Descendants())
				{
					if(stickerParameter.Name == "name")
						stickerName = stickerParameter.Value;			
					else if(stickerParameter.Name == "position")
						stickerPosition = XmlFileManager.GetVector3FromNode(stickerParameter);
					else if(stickerParameter.Name == "scale")
						stickerScale = XmlFileManager.GetVector3FromNode(stickerParameter);
					else if(stickerParameter.Name == "rotation")
						stickerRotation = XmlFileManager.GetVector3FromNode(stickerParameter);
					else if(stickerParameter.Name == "parent")
					{
						string stickerParentName = stickerParameter.Value;
						// An unknown parent name falls back to the model root.
						stickerParent = FindTransform(gameObject, stickerParentName);
						if(stickerParent == null) {
							stickerParent = gameObject.transform;
						}
					}
					else
						Debug.Log("Unrecognized sticker child: " + stickerParameter.Name + " - " + stickerParameter.Value);
				}
				
				// When the pool is missing, only that sticker is skipped; the rest still load.
				GameObject poolObject = GameObject.Find(stickerName+"Pool");
				GameObjectPool goPool = null;
				if(poolObject)
					goPool = poolObject.GetComponent<GameObjectPool>();

				if(goPool == null)
				{
					Debug.LogError("Vehicle: unable to find sticker pool '"+stickerName+"Pool'");
					continue;
				}
				GameObject stickerGo = goPool.GetNextObject();				
				// Local values are applied while the model sits at the origin without rotation,
				// the same state SaveStickers recorded them in.
				stickerGo.transform.parent = stickerParent;
				stickerGo.transform.localPosition = stickerPosition;
				stickerGo.transform.localEulerAngles = stickerRotation;
				stickerGo.transform.localScale = stickerScale;
			}
			
			// Position is restored first; rotation is checked for drift and then restored.
			gameObject.transform.position = savedPosition;
			if(gameObject.transform.eulerAngles.magnitude != 0)
			{
				Debug.LogError("LoadStickers ERROR: gameobject has rotated while loading! "+gameObject.name + ":" +gameObject.transform.eulerAngles.ToString());
			}
			gameObject.transform.eulerAngles = savedEulerAngles;
			
			gameObject.rigidbody.isKinematic = false;
			
		}
	}
	
	// Gets the number of stickers attached to this object by recursively traversing child transform hierarchy.
	public static int GetStickerCount(GameObject gameObject)
	{
		// The starting object is counted too if it carries PooledGameObject.
		int count = 0;
		foreach(Transform t in gameObject.transform)
		{
			count += GetStickerCount(t.gameObject);
		}
		
		if(gameObject.GetComponent<PooledGameObject>()) 
		{
			count++;
		}
		
		return count;
	}
}
