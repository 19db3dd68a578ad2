/*
 * Keeps one static list of term users: adding skips duplicates, removing skips absent ones, and
 * ReloadAllTerms calls ReloadTerm on each in the order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoreLanguageTermUser {
	static List<ICoreLanguageTermUser> languageTermUsers = new List<ICoreLanguageTermUser>();
	
	static public void AddLanguageTermUser(ICoreLanguageTermUser languageTermUser) {
		if (!languageTermUsers.Contains (languageTermUser)) {
			languageTermUsers.Add (languageTermUser);
		}
	}
	
	static public void RemoveLanguageTermUser(ICoreLanguageTermUser languageTermUser) {
		if (languageTermUsers.Contains (languageTermUser)) {
			languageTermUsers.Remove (languageTermUser);
		}
	}

	public static void Reset () {
		languageTermUsers.Clear ();
	}

	static public void ReloadAllTerms () {
		// Uses an index loop and reads Count on each pass.
		for(int i = 0; i < languageTermUsers.Count; i++) {
			languageTermUsers[i].ReloadTerm();
		}
	}
}
