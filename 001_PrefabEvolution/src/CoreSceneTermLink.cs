/*
 * Links a scene to a language term by id. It registers itself as a term user when constructed and
 * fetches the term lazily on first access.
 */
using UnityEngine;

public class CoreSceneTermLink : CoreSceneLink, ICoreLanguageTermUser {
	public string termID;

	private CoreLanguageTerm _term;
	public CoreSceneTermLink (string sceneName, string termID, string stateName = null, Texture2D thumbnail = null) : base (sceneName, "title", stateName, thumbnail) {
		this.termID = termID;

		CoreLanguageTermUser.AddLanguageTermUser(this);
	}

	public CoreLanguageTerm term {
		get {
			if (_term == null) {
				ReloadTerm();
			}
			return _term;
		}
	}

	public void ReloadTerm () {
		// The global auto-add flag is switched off only for this lookup, then set back to its
		// previous value.
		bool autoAddAppeareanceBefore = CoreLanguage.autoAddAppereancesToTerms;
		CoreLanguage.autoAddAppereancesToTerms = false;
		_term = CoreLanguage.GetLanguageTerm(termID);
		CoreLanguage.autoAddAppereancesToTerms = autoAddAppeareanceBefore;
	}
}
