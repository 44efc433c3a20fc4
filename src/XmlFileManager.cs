/*
 * Static helpers that load XML text assets from Resources, count and read elements, word-wrap
 * element text, and convert Vector3 values to and from space-separated "x y z" element text.
 */
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class XmlFileManager : MonoBehaviour
{
	private const int WrapTextLength = 65;
	
	public static XmlDocument  LoadXmlResource( string filename )
	{
		TextAsset xmlFile = Resources.Load(filename) as TextAsset;
		if ( xmlFile == null )
		{
			Debug.LogError("ERROR: XmlFileManager:LoadFile file '" + filename + "' not found.");
			// Returns null when the asset is missing; malformed XML makes LoadXml throw instead.
			return null;
		}

	    XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlFile.text);
		return xmlDoc;
	}
	
	public static int GetNodeCount(XDocument xmldoc, string prefix, string nodeName)
	{
		IEnumerable<XElement> descendants = xmldoc.Descendants(prefix + nodeName);
		return descendants.Count();
	}
	
	public static string GetNodeAsString( XDocument xmldoc, string prefix, string nodeName, int nodeIndex = 0)
	{
		IEnumerable<XElement> descendants = xmldoc.Descendants(prefix + nodeName);
		// ElementAt throws when nodeIndex is past the last match.
		string wrappedElement = WrapText(descendants.ElementAt(nodeIndex).Value, WrapTextLength);
		
		return wrappedElement;
	}
	
	public static string WrapText(string sentence, int maxLength = 10)
	{
		string[] words = sentence.Split(' '); 

		StringBuilder newSentence = new StringBuilder();
		string line = string.Empty; 
		
		foreach (string word in words)
		{ 
			// A greedy wrap that tests the next word before its trailing space is added. For
			// example, max 10 on "aa bbb cccc dd" yields "aa bbb " and "cccc dd ", and each line
			// keeps a trailing space.
			if (((line + word).Length) > maxLength)
			{ 
				newSentence.AppendLine(line);
				line = string.Empty; 
			}
			
			line += string.Format("{0} ", word); 
		} 
		
		if (line.Length > 0) 
			newSentence.AppendLine(line); 
		
		return newSentence.ToString(); 
	}
	
	public static Vector3 GetVector3FromNode(XElement node)
	{
		string[] tokens = node.Value.Split(' ');
		// Tokens must be separated by single spaces; a doubled space adds an empty token, so the
		// count check fails.
		if (tokens.Length != 3)
		{
			Debug.LogError("GetVector3FromNode failed for " + node.Name + " : " + node.Value);
			return Vector3.zero;
		}
		
		return new Vector3(float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]));
	}
	
	public static Vector3 GetVector3FromNode(XmlNode node)
	{
		string[] tokens = node.InnerText.Split(' ');
		if (tokens.Length != 3)
		{
			Debug.LogError("GetVector3FromNode failed for " + node.Name + " : " + node.InnerText);
			return Vector3.zero;
		}
		
		return new Vector3(float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]));
	}
	
	public static XmlNode GetNodeFromVector3(XmlDocument xmlDoc, string nodeName, Vector3 vector)
	{
        // The node is created but not appended, so the caller must add it to the document. Its
        // text uses the format that GetVector3FromNode parses.
        XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, nodeName, string.Empty);
		childNode.InnerText = string.Empty + vector.x.ToString() + " " + vector.y.ToString() + " " + vector.z.ToString();
		return childNode;
	}
	
}
