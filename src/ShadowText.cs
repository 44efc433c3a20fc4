/*
 * Copies the text of the parent's GUIText or TextMesh onto this object's matching component, on
 * enable and on every fixed update, so a second copy of the text stays in step. If no matching
 * pair is found, it logs an error and deactivates this object.
 */
using UnityEngine;


public class ShadowText : MonoBehaviour
{
	void FixedUpdate ()
	{
		UpdateText();
	}
	
	void OnEnable()
	{
		UpdateText();
	}
	
	void UpdateText()
	{
        if (guiText && transform.parent && transform.parent.gameObject.guiText)
        {
            guiText.text = transform.parent.gameObject.guiText.text;
        }
        else if (GetComponent<TextMesh>() && transform.parent && transform.parent.gameObject.GetComponent<TextMesh>())
        {
            GetComponent<TextMesh>().text = transform.parent.gameObject.GetComponent<TextMesh>().text;
        }
        else
        {
            Debug.LogError("ShadowText for object " + name + " did not find a guitext, textmesh, or equipped parent!");
            gameObject.SetActive(false);
        }
	}
}
