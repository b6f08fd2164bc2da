/*
 * Sets a sibling Text's font from GameManager's language at Start and again on each
 * language-change event while subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontLocale : MonoBehaviour {

	private Text label;

	// Use this for initialization
	void Awake () {

		label = this.GetComponent<Text> ();

		if (label != null) {
			GameManager.LanguageChangeEvent += ChangeLanguage;

		}

	}

	void Start() {
		ChangeLanguage ();
	}



	void ChangeLanguage() {
		// Language 1 selects the simplified font; every other value falls back to the TW font.
		if (GameManager.Instance.Language == 1) {

			label.font = GameManager.Instance.ChineseSimpleFont;
		} else {
			label.font = GameManager.Instance.ChineseTWFont;
		}
	}
	void OnDestroy() {
		if (label != null) {

			// Unsubscribes under the same check as Awake, so the static event keeps no handler for
			// a destroyed object.
			GameManager.LanguageChangeEvent -= ChangeLanguage;
		}

	}
}
