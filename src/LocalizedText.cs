/*
 * On Awake, replaces a Text's content with its Language lookup, using the authored text as the
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {

	Text t;

	void Awake () {
	
		t = GetComponent<Text> ();
		if (!t) {
			Debug.LogWarning ("There is no Text component to localize on object " + gameObject.name);
			return;
		}
		t.text = Language.Get (t.text);
	}
}
