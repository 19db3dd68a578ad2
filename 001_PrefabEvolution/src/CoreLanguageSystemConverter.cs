#define USE_CORE_3_0_5_SCHEMA

using UnityEngine;
using System.Collections.Generic;
using System;

public class CoreLanguageSystemConverter {

#if USE_CORE_3_0_5_SCHEMA

	static private Dictionary<string, int> textDictionary;

	static public CoreLanguagePackage Convert(CoreLanguageContainer languageContainer) {
		CoreLanguageSystem.SetRollbackPoint ();

		CoreLanguagePackage languagePackage = new CoreLanguagePackage();
		
		//articles
		foreach(CoreLanguage language in languageContainer.languages) {
			bool hadError = false;
			bool hadMayorError = false;

			Debug.LogFormat (DebugSupplier.GetMessage ("Converting " + language.name, DebugType.INFO, DebugImportance.HIGH));
			CoreLanguageID languageID = CoreLanguageID.undefined;

			switch (language.name) {
				case "English": languageID = CoreLanguageID.EN; break;
				case "German": languageID = CoreLanguageID.DE; break;
				case "Greek": languageID = CoreLanguageID.GR; break;
				case "Italian": languageID = CoreLanguageID.IT; break;
				case "Spanish": languageID = CoreLanguageID.ES; break;
				case "French": languageID = CoreLanguageID.FR; break;
				case "Dutch": languageID = CoreLanguageID.NL; break;
				case "Ukrainian": languageID = CoreLanguageID.UA; break;
				case "Polish": languageID = CoreLanguageID.PL; break;
				case "Hungarian": languageID = CoreLanguageID.HU; break;
				case "Romanian": languageID = CoreLanguageID.RO; break;
				case "Arabic": languageID = CoreLanguageID.A; break;
				case "Russian": languageID = CoreLanguageID.RU; break;
				case "Turkish": languageID = CoreLanguageID.TR; break;
				case "Universal": languageID = CoreLanguageID.U; break;
			}

			foreach(CoreLanguageTerm term in language.terms) {

				if(term.contents == null || term.contents.Length == 0) {
					//Create article

					CoreLanguageArticle foundArticle = string.IsNullOrEmpty(term.name) ? null : languagePackage.articleContainer.GetArticleById(term.name);
					if(foundArticle != null) {
						
						//update title
						if(!string.IsNullOrEmpty(term.title)) {
							if (foundArticle.title == null) {
								foundArticle.title = new CoreLanguageText ();
								foundArticle.title.SetAuthorEntry (languageID, term.title);
								languagePackage.textContainer.texts.Add (foundArticle.title);
							} else {
								foundArticle.title.SetTranslatorEntry(languageID, term.title, true);
							}
						}
						
					} else {

						//create new Article
						CoreLanguageArticle newArticle = new CoreLanguageArticle();
						newArticle.id = term.name;
						if(!string.IsNullOrEmpty(term.title)) {
							//create new title
							newArticle.title = new CoreLanguageText ();
							newArticle.title.SetAuthorEntry (languageID, term.title);
							languagePackage.textContainer.texts.Add (newArticle.title);
						}
						languagePackage.articleContainer.Add(newArticle);
					}
				} else {
					//create Articles

					int count = 0;
					foreach (CoreLanguageTermContent content in term.contents) {
						string articleId = term.name + (term.contents.Length>1 ? "_" + (string.IsNullOrEmpty(content.name)?count.ToString():content.name) : string.Empty);
						CoreLanguageArticle foundArticle = string.IsNullOrEmpty(articleId) ? null : languagePackage.articleContainer.GetArticleById(articleId);
						if(foundArticle != null) {

							//update title
							if(!string.IsNullOrEmpty(term.title)) {
								if (foundArticle.title == null) {
									foundArticle.title = new CoreLanguageText ();
									foundArticle.title.SetAuthorEntry (languageID, term.title);
									languagePackage.textContainer.texts.Add (foundArticle.title);
								} else {
									foundArticle.title.SetTranslatorEntry(languageID, term.title, true);
								}
							}

							if(content.paragraphs == null) {
								content.paragraphs = new CoreLanguageParagraphOld[0];
							}
							if(foundArticle.paragraphs.Count != content.paragraphs.Length) {
								//Number of paragraphs does not equal
								
								hadError = true;
								Debug.LogWarningFormat (DebugSupplier.GetMessage ("Paragraph counts differ (" + foundArticle.paragraphs.Count + " <> " + content.paragraphs.Length + "). term id: " + term.name, DebugType.WARNING, DebugImportance.MEDIUM));
								
								//Catch error-case where language was changed
								Debug.LogFormat (DebugSupplier.GetMessage ("Trying to find proper paragraphs by id", DebugType.TRY, DebugImportance.MEDIUM));

								bool noMissingIDs = true;
								for(int i = 0 ; i < content.paragraphs.Length; i++) {
									CoreLanguageParagraphOld paragraphEntry = content.paragraphs[i];

									if(string.IsNullOrEmpty(paragraphEntry.id)) {
										string displayText = paragraphEntry.text;
										if(displayText.Length>20) {
											displayText = displayText.Substring( 0, 17) + "[...]";
										}
										Debug.LogErrorFormat (DebugSupplier.GetMessage ("Paragraph " + i + " has no id and can not be assigned. text: " + displayText, DebugType.FAIL, DebugImportance.MEDIUM));
										noMissingIDs = false;
										continue;
									}
									
									CoreLanguageParagraph foundParagraph = foundArticle.GetParagraphById(paragraphEntry.id);

									if(foundParagraph==null) {
										//Paragraph not found
										Debug.LogErrorFormat (DebugSupplier.GetMessage ("No existing paragraph found with id: " + paragraphEntry.id, DebugType.FAIL, DebugImportance.MEDIUM));
										noMissingIDs = false;
										continue;
									}
									
									//update text
									foundParagraph.linkedText.SetTranslatorEntry (languageID, paragraphEntry.text, true);
								}
								if(!noMissingIDs) {
									hadMayorError = true;
								}
								
							} else {
								//Number of paragraphs is equal

								for(int i = 0 ; i < content.paragraphs.Length; i++) {
									bool typesMatch = true;

									switch(content.paragraphs[i].type) {
										case CoreLanguageParagraphType.TEXT:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageTextParagraph;
											break;
										case CoreLanguageParagraphType.HEADLINE:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageHeadlineParagraph;
											break;
										case CoreLanguageParagraphType.LIST_ELEMENT:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageListElementParagraph;
											break;
										case CoreLanguageParagraphType.PICTURE:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguagePictureParagraph;
											break;
										case CoreLanguageParagraphType.WEB_LINK:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageWebLinkParagraph;
											break;
										case CoreLanguageParagraphType.EVENT_LINK:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageEventLinkParagraph;
											break;
										case CoreLanguageParagraphType.EVENT_BUTTON:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageEventLinkParagraph;
											break;
										case CoreLanguageParagraphType.EVENT_ICON:
											typesMatch &= foundArticle.paragraphs[i] is CoreLanguageEventIconParagraph;
											break;
									}

									if(!typesMatch) {
										//Types of converted paragraphs dont match
										hadError = true;
										hadMayorError = true;
										Debug.LogWarningFormat (DebugSupplier.GetMessage ("Paragraph " + i + ": Types dont match in different languages. This paragraph will be lost. term id: " + term.name, DebugType.WARNING, DebugImportance.MEDIUM));
										continue;
									}
									//update text
									foundArticle.paragraphs[i].linkedText.SetTranslatorEntry (languageID, content.paragraphs[i].text, true);
								}
							}
						} else {
							
							//create new Article
							CoreLanguageArticle newArticle = new CoreLanguageArticle();
							if(!string.IsNullOrEmpty(term.title)) {
								//create new title
								newArticle.title = new CoreLanguageText ();
								newArticle.title.SetAuthorEntry (languageID, term.title);
								languagePackage.textContainer.texts.Add (newArticle.title);
							}

							newArticle.id = articleId;

							//create new paragraphs
							if(content.paragraphs == null) {
								content.paragraphs = new CoreLanguageParagraphOld[0];
							}
							foreach(CoreLanguageParagraphOld paragraphEntry in content.paragraphs) {
								//create new Paragraph
								CoreLanguageParagraph newParagraph = null;
							
								switch(paragraphEntry.type) {
									case CoreLanguageParagraphType.TEXT:
										newParagraph = new CoreLanguageTextParagraph();
										break;
									case CoreLanguageParagraphType.HEADLINE:
										newParagraph = new CoreLanguageHeadlineParagraph();
										break;
									case CoreLanguageParagraphType.LIST_ELEMENT:
										newParagraph = new CoreLanguageListElementParagraph();
										break;
									case CoreLanguageParagraphType.PICTURE:
										newParagraph = new CoreLanguagePictureParagraph() {
											path = paragraphEntry.path
										};
										break;
									case CoreLanguageParagraphType.WEB_LINK:
										newParagraph = new CoreLanguageWebLinkParagraph() {
											url = paragraphEntry.url
										};
										break;
									case CoreLanguageParagraphType.EVENT_LINK:
										newParagraph = new CoreLanguageEventLinkParagraph() {
											eventName = paragraphEntry.eventName
										};
										break;
									case CoreLanguageParagraphType.EVENT_BUTTON:
										newParagraph = new CoreLanguageEventLinkParagraph() {
											eventName = paragraphEntry.eventName
										};
										break;
									case CoreLanguageParagraphType.EVENT_ICON:
										newParagraph = new CoreLanguageEventIconParagraph() {
											eventName = paragraphEntry.eventName,
											picturePath = paragraphEntry.path
										};
										break;
								}
								
								newParagraph.id = paragraphEntry.id;
								newParagraph.linkedText = new CoreLanguageText ();
								newParagraph.linkedText.SetAuthorEntry(languageID, paragraphEntry.text);

								languagePackage.textContainer.Add(newParagraph.linkedText);
								languagePackage.paragraphContainer.Add (newParagraph);
								newArticle.paragraphs.Add(newParagraph);
							}
						
							languagePackage.articleContainer.Add(newArticle);
						}
					
						count++;
					}
				}
			}

			if(!hadMayorError && !hadError) {
				Debug.LogFormat (DebugSupplier.GetMessage ("Language converted successfully", DebugType.SUCCESS, DebugImportance.HIGH));
			} else if(!hadMayorError) {
				Debug.LogFormat (DebugSupplier.GetMessage ("Language converted successfully with problems solved", DebugType.SUCCESS, DebugImportance.HIGH));
			} else {
				Debug.LogError (DebugSupplier.GetMessage ("Language convertion failed", DebugType.ERROR, DebugImportance.HIGH));
			}
		}

		languagePackage.textContainer.CleanUpAllTexts (true, false, false, false);
		languagePackage.paragraphContainer.CleanUpAllPragraphs (true, true, false, false);
		languagePackage.articleContainer.CleanUpAllArticles (true, true, false, false);

		CoreLanguageSystem.Rollback ();

		return languagePackage;
	}

#endif
}
