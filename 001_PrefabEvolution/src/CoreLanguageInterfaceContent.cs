using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

#if UNITY_EDITOR
using UnityEditor;
#endif

#region closedStuff
public class CoreLanguageEditorPanelEntry : MonoBehaviour
{
	public enum ContentType { package, article, paragraph, text, textEntry, info}

	public GameObject pathImagePrefab;
	public RectTransform pathImageContainer;
	public Sprite[] pathImages;

	public CoreUIButton expandButton;
	public Image expandButtonImage;

	public Image typeImage;
	public Sprite packageIcon, articleIcon, paragraphIcon, textIcon;
	public GameObject warningImage;

	public CoreLanguageEditorPanel parentPanel;
	public CoreUIButton infoButton;

	public Text descriptionText;
	public InputField valueField;

	bool _isExpanded = false;
	public bool isExpanded
	{
		get
		{
			return _isExpanded;
		}
		set
		{
			_isExpanded = value;
			expandButtonImage.rectTransform.eulerAngles = new Vector3(0, 0, _isExpanded ? 0 : 90);
			foreach(CoreLanguageEditorPanelEntry child in childs) child.UpdateVisibility(_isExpanded);
		}
	}

	public CoreLanguageEditorPanelLink link;

	public CoreLanguageEditorPanelEntryType entryType;
	ContentType type;

	GuidObject guidObject;
	CoreLanguagePackage package;
	CoreLanguageArticle article;
	CoreLanguageParagraph paragraph;
	CoreLanguageText text;
	CoreLanguageTextEntry textEntry;
	string textHightlight;

	public List<CoreLanguageEditorPanelEntry> childs = new List<CoreLanguageEditorPanelEntry>();

	string description;
	string infoValue;

	public void Awake ()
	{
		expandButton.callbackFunction = ExpanderCallback;
		infoButton.callbackFunction = InfoButtonCallback;

		expandButton.gameObject.SetActive(false);
		infoButton.gameObject.SetActive(false);

		warningImage.SetActive(false);

		expandButtonImage.rectTransform.eulerAngles = new Vector3(0, 0, 90);
	}

	void ExpanderCallback ()
	{
		isExpanded = !_isExpanded;
	}

	public void UpdateVisibility (bool value)
	{
		gameObject.SetActive(value);
		foreach(CoreLanguageEditorPanelEntry child in childs)
		{
			child.UpdateVisibility(value && _isExpanded);
		}
	}

	void InfoButtonCallback ()
	{
		switch (type)
		{
			case ContentType.package: CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.PackageInfo, guidObject.guid, infoButton.transform as RectTransform, parentPanel); break;
			case ContentType.article: CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ArticleInfo, guidObject.guid, infoButton.transform as RectTransform, parentPanel); break;
			case ContentType.paragraph: CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ParagraphInfo, guidObject.guid, infoButton.transform as RectTransform, parentPanel); break;
			case ContentType.text: CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.TextInfo, guidObject.guid, infoButton.transform as RectTransform, parentPanel); break;
		}
	}

	public void UpdatePaths ()
	{
		for(int i = 0, c = childs.Count; i < c; i++) childs[i].UpdatePaths(new List<int>(), i < c-1 ? 2 : 1);
	}
	public void UpdatePaths (List<int> frontList, int pathType)
	{
		List<int> passList = new List<int>(frontList);
		List<int> frontPassList = new List<int>(frontList);

		passList.Add(pathType);
		frontPassList.Add(pathType == 1 ? 0 : 3);

		pathImageContainer.DestroyAllChildren();

		for (int i = 0, c = passList.Count; i < c; i++)
		{
			Image image = Instantiate(pathImagePrefab).GetComponent<Image>();
			image.transform.SetParentAndReset(pathImageContainer);
			image.sprite = pathImages[passList[i]];

			if(passList[i] == 0) image.color = Color.clear;
		}

		for(int i = 0, c = childs.Count; i < c; i++) childs[i].UpdatePaths(frontPassList, i < c-1 ? 2 : 1);
	}

	public void UpdateContent ()
	{
		switch(type)
		{
			case ContentType.info:
				typeImage.gameObject.SetActive(false);
				descriptionText.text = description;
				valueField.text = StringSupplier.IsNullOrEmpty(infoValue) ? string.Empty : infoValue;
				break;
			case ContentType.package: 
				typeImage.sprite = packageIcon; 
				descriptionText.text = string.Empty;
				valueField.text = string.IsNullOrEmpty(package.id) ? package.guid : package.id;
				infoButton.gameObject.SetActive(true);
				break;
			case ContentType.article: 
				typeImage.sprite = articleIcon; 
				descriptionText.text = string.Empty;
				valueField.text = string.IsNullOrEmpty(article.id) ? article.guid : article.id;
				infoButton.gameObject.SetActive(true);
				break;
			case ContentType.paragraph: 
				typeImage.sprite = paragraphIcon; 
				descriptionText.text = string.Empty;
				valueField.text = string.IsNullOrEmpty(paragraph.id) ? paragraph.guid : paragraph.id;
				infoButton.gameObject.SetActive(true);
				break;
			case ContentType.text: 
				typeImage.sprite = textIcon;
				descriptionText.text = string.Empty;
				string textContent = text.currentTextContent;
				valueField.text = textContent == null ? "[]" : textContent.Substring(0, Mathf.Min(20, textContent.Length));
				infoButton.gameObject.SetActive(true);
				break;
			case ContentType.textEntry: 
				typeImage.sprite = textIcon;
				descriptionText.text = "("+ textEntry.languageID.ToString() +")";
				int startIndex = StringSupplier.IsNullOrEmpty(textHightlight) ? 0 : Mathf.Max(0, textEntry.text.IndexOf(textHightlight) - 10);
				valueField.text = textEntry.text.Substring(startIndex, Mathf.Min(20, textEntry.text.Length - startIndex));
				infoButton.gameObject.SetActive(true);
				break;
		}
	}

	public CoreLanguageEditorPanelEntry SetPackageContent (CoreLanguagePackage package)
	{
		type = ContentType.package;
		guidObject = package;

		this.package = package;

		UpdateContent();

		return this;
	}
	public CoreLanguageEditorPanelEntry SetArticleContent (CoreLanguageArticle article)
	{
		type = ContentType.article;
		guidObject = article;

		this.article = article;

		UpdateContent();

		return this;
	}
	public CoreLanguageEditorPanelEntry SetParagraphContent (CoreLanguageParagraph paragraph)
	{
		type = ContentType.paragraph;
		guidObject = paragraph;

		this.paragraph = paragraph;

		UpdateContent();

		return this;
	}
	public CoreLanguageEditorPanelEntry SetTextContent (CoreLanguageText text)
	{
		type = ContentType.text;
		guidObject = text;

		this.text = text;

		UpdateContent();

		return this;
	}
	public CoreLanguageEditorPanelEntry SetTextEntryContent (CoreLanguageTextEntry textEntry, string highlight = null)
	{
		type = ContentType.textEntry;
		guidObject = null;

		this.textEntry = textEntry;
		this.textHightlight = highlight;

		UpdateContent();

		return this;
	}
	public CoreLanguageEditorPanelEntry SetInfoContent (string description, string infoValue)
	{
		type = ContentType.info;

		this.description = description;
		this.infoValue = infoValue;

		UpdateContent();

		return this;
	}

	public void AddChild (CoreLanguageEditorPanelEntry child)
	{
		childs.Add(child);
		child.gameObject.SetActive(_isExpanded);
		expandButton.gameObject.SetActive(true);
	}

	public CoreLanguageEditorPanelEntry AddHierarchy (CoreLanguageEditorPanel panel, ref int emergencyExit)
	{
		if(emergencyExit == 0) return this;

		switch (type)
		{
			case ContentType.textEntry: 
				CoreLanguageEditorPanelEntry textEntryToTextEntry = panel.AddEntry();
				textEntryToTextEntry.SetTextContent(textEntry.parentText);
				AddChild(textEntryToTextEntry);
				textEntryToTextEntry.AddHierarchy(panel, ref emergencyExit);
				break;
			case ContentType.text: 
				List<CoreLanguageParagraph> paragraphs = CoreLanguageParagraph.GetParagraphsByTextGuid(text.guid);
				foreach(CoreLanguageParagraph p in paragraphs)
				{
					CoreLanguageEditorPanelEntry textToParagraph = panel.AddEntry();
					textToParagraph.SetParagraphContent(p);
					AddChild(textToParagraph);
					textToParagraph.AddHierarchy(panel, ref emergencyExit);
				}
				break;
			case ContentType.paragraph:
				List<CoreLanguageArticle> articles = CoreLanguageArticle.GetArticlesByParagraphGuid(paragraph.guid);
				foreach(CoreLanguageArticle a in articles)
				{
					CoreLanguageEditorPanelEntry paragraphToArticle = panel.AddEntry();
					paragraphToArticle.SetArticleContent(a);
					AddChild(paragraphToArticle);
					paragraphToArticle.AddHierarchy(panel, ref emergencyExit);
				}
				break;
			case ContentType.article:
				List<CoreLanguagePackage> packages = CoreLanguagePackage.GetPackagesByArticleGuid(article.guid);
				foreach(CoreLanguagePackage p in packages)
				{
					CoreLanguageEditorPanelEntry articleToPackage = panel.AddEntry();
					articleToPackage.SetPackageContent(p);
					AddChild(articleToPackage);
					articleToPackage.AddHierarchy(panel, ref emergencyExit);
				}
				break;
		}

		return this;
	}
}

public class CoreLanguageEditorPanelInput : MonoBehaviour
{
	public Text description;
	public InputField inputField;
	public System.Action<string> callbackAction;

	public Button executeButton;
	public Text buttonText;

	public void Execute ()
	{
		if(callbackAction != null) callbackAction(inputField.text);
	}

	public void Set (string description, string inputDefaultString, string buttonText = null, System.Action<string> callbackAction = null)
	{
		this.description.gameObject.SetActive(!string.IsNullOrEmpty(description));
		this.description.text = description;
		this.callbackAction = callbackAction;
		this.inputField.text = inputDefaultString;

		this.buttonText.text = buttonText;

		this.executeButton.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));
	}
}

public class CoreLanguageEditorPanelLink : MonoBehaviour
{
	public RectTransform myRectTransform;
	public RectTransform imageRectTransform;
	public LayoutElement imageLayoutElement;
	public RectTransform p0, p1;

	public RectTransform highlight;

	public CoreLanguageEditorPanel linkedPanel;

	void Start ()
	{

	}

	void Update ()
	{
		if (p0 != null && p1 != null)
		{
			imageLayoutElement.gameObject.SetActive(true);
			highlight.gameObject.SetActive(true);

			myRectTransform.position = Vector3.Lerp(p0.position, p1.position, 0.5f);
			imageLayoutElement.preferredWidth = Vector3.Distance(p0.position, p1.position);
			imageRectTransform.eulerAngles = new Vector3(0, 0, 90f - GeometrySupplier.GetAngleBetweenPoints(p0.position, p1.position));

			highlight.pivot = p0.pivot;
			highlight.position = p0.position;
			highlight.sizeDelta = p0.sizeDelta;
		}
		else if (linkedPanel != null) linkedPanel.UpdateLink();
	}
}

public class CoreLanguageEditorPanelSwitch : MonoBehaviour
{
	public Text description;
	public Image switchedImage;
	public System.Action<bool> callbackAction;

	bool switched;
	public void Switch ()
	{
		switched = !switched;
		
		switchedImage.enabled = switched;

		if(callbackAction != null) callbackAction(switched);
	}

	public void Set (string description, bool switched, System.Action<bool> callbackAction = null)
	{
		this.description.text = description;
		this.switched = switched;
		this.callbackAction = callbackAction;

		switchedImage.enabled = switched;
	}
}

public class CoreLanguageArticle : GuidObject
{
	static CoreLanguageArticleContainer globalContainer = new CoreLanguageArticleContainer();

	public CoreLanguageArticle ()
	{
		if(CoreLanguageSystem.autoIntergrateDeserializedContent) globalContainer.articles.Add(this);
	}

	public static CoreLanguageArticle GetArticleByGuid (string guid)
	{
		return globalContainer.GetArticleByGuid(guid);
	}
	public static List<CoreLanguageArticle> SearchForArticleId(string searchString, bool caseSensitive)
	{
		return globalContainer.SearchForArticleId(searchString, caseSensitive);
	}
	public static CoreLanguageArticle GetArticleById (string id)
	{
		return globalContainer.GetArticleById(id);
	}
	public static CoreLanguageText GetTitleText (string articleId)
	{
		return globalContainer.GetTitleText(articleId);
	}
	public static CoreLanguageText GetParagraphText (string articleId, string paragraphId)
	{
		return globalContainer.GetParagraphText(articleId, paragraphId);
	}
	public static CoreLanguageText GetParagraphText (string articleId, int paragraphIndex)
	{
		return globalContainer.GetParagraphText(articleId, paragraphIndex);
	}

	public static CoreLanguageArticleContainer CreateContainer ()
	{
		CoreLanguageArticleContainer newContainer = new CoreLanguageArticleContainer();
		newContainer.articles = new List<CoreLanguageArticle>(globalContainer.articles);
		return newContainer;
	}
	public static void SetArticles (IEnumerable<CoreLanguageArticle> collection)
	{
		globalContainer.articles = new List<CoreLanguageArticle>(collection);
	}

	public static void ConnectAllArticles ()
	{
		globalContainer.ConnectAllArticles();
	}
	public static void CleanUpAllArticles (bool removeMissingLinks = false, bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true)
	{
		globalContainer.CleanUpAllArticles(removeMissingLinks, removeEmptyContent, searchForDuplicatesByGuid, searchForDuplicatesByContent);
	}

	public static List<CoreLanguageArticle> GetArticlesByParagraphGuid (string paragraphGuid)
	{
		return globalContainer.GetArticlesByParagraphGuid(paragraphGuid);
	}
	public static List<CoreLanguageArticle> GetArticlesByTitleGuid (string titleGuid)
	{
		return globalContainer.GetArticlesByTitleGuid(titleGuid);
	}

	[System.Xml.Serialization.XmlAttribute("id")]
	public string id;
	[System.Xml.Serialization.XmlAttribute("t")]
	public string titleGuid;
	[System.Xml.Serialization.XmlIgnore]
	public CoreLanguageText title;
	[System.Xml.Serialization.XmlAttribute("v")]
	public int version = 0;
	[System.Xml.Serialization.XmlElement("Pragraph")]
	public List<string> paragraphGuids = new List<string>();
	[System.Xml.Serialization.XmlIgnore]
	public List<CoreLanguageParagraph> paragraphs = new List<CoreLanguageParagraph>();

	public virtual bool isEmpty
	{
		get
		{
			return paragraphs.Count == 0 && title == null;
		}
	}

	public bool EqualsByContent (CoreLanguageArticle article)
	{
		if(isEmpty && article.isEmpty) return false;

		if(id != article.id || titleGuid != article.titleGuid || paragraphs.Count != article.paragraphs.Count) return false;

		for (int i = 0, c = paragraphs.Count; i < c; i++)
		{
			if(paragraphs[i] != article.paragraphs[i]) return false;
		}

		return true;
	}

	public void Connect ()
	{
		title = CoreLanguageText.GetTextByGuid(titleGuid);

		if(title == null && !string.IsNullOrEmpty(titleGuid)) Debug.LogErrorFormat(DebugSupplier.GetMessage("Title could not be found by guid. (article-id: " + id + " , title-guid: " + titleGuid + ", article-guid: " + guid, DebugType.FAIL, DebugImportance.HIGH));

		int paragraphIndex = 0;

		foreach(string pg in paragraphGuids)
		{
			CoreLanguageParagraph paragraph = CoreLanguageParagraph.GetParagraphByGuid(pg);

			if (paragraph == null)
			{
				Debug.LogErrorFormat(DebugSupplier.GetMessage("Paragraph " + paragraphIndex + " not found. Adding empty paragraph. (article-id: " + id + " , paragraph-guid: " + pg + ", article-guid: " + guid, DebugType.FAIL, DebugImportance.HIGH));
				
				paragraph = new CoreLanguageParagraph();
				paragraph.guid = pg;
			}

			paragraphs.Add(paragraph);
			paragraphIndex ++;
		}
	}

	public bool CleanUp (bool removeMissingLinks = false, bool removeLinksToEmptyContent = false)
	{
		id = string.IsNullOrEmpty(id) ? null : id;

		if(title == null && titleGuid != null && removeMissingLinks)
		{
			Debug.LogFormat(DebugSupplier.GetMessage("Removing missing title link from article", DebugType.NEUTRAL, DebugImportance.LOW));
			titleGuid = null;
		}
		else if(title != null)
		{
			if(title.CleanUp() && removeLinksToEmptyContent)
			{
				Debug.LogFormat(DebugSupplier.GetMessage("Removing empty title from article", DebugType.NEUTRAL, DebugImportance.LOW));
				title = null;
				titleGuid = null;
			}
			else titleGuid = title.guid;
		}

		int zeroParagraphCleanUpCounter = 0;

		paragraphGuids.Clear();
		var tempParagraphs = new List<CoreLanguageParagraph>();

		foreach(var para in paragraphs)
		{
			if(para.CleanUp(removeMissingLinks, removeLinksToEmptyContent) && removeLinksToEmptyContent) 
			{
				zeroParagraphCleanUpCounter ++;
				continue;
			}
				
			paragraphGuids.Add(para.guid);
			tempParagraphs.Add(para);
		}

		if(zeroParagraphCleanUpCounter > 0) Debug.LogFormat(DebugSupplier.GetMessage("Removed " + zeroParagraphCleanUpCounter + " empty paragraphs from article", DebugType.NEUTRAL, DebugImportance.LOW));
		paragraphs = tempParagraphs; 

		return paragraphs.Count == 0 && titleGuid == null;
	}

	public void SetId (string newId)
	{
		id = newId;
	}

	public CoreLanguageParagraph GetParagraphById (string id)
	{
		if(StringSupplier.HasContent(id))
		{
			foreach(CoreLanguageParagraph p in paragraphs)
			{
				if(p.id == id) return p;
			}
		}
		return null;
	}
	public CoreLanguageParagraph GetParagraphByGuid (string guid)
	{
		if(StringSupplier.HasContent(guid))
		{
			foreach(CoreLanguageParagraph p in paragraphs)
			{
				if(p.guid == guid) return p;
			}
		}
		return null;
	}
	public CoreLanguageParagraph GetParagraphByIndex (int index)
	{
		return (index < 0 || index >= paragraphs.Count) ? null : paragraphs[index]; 
	}
	public CoreLanguageText GetParagraphTextByParagraphId (string id)
	{
		CoreLanguageParagraph paragraph = GetParagraphById(id);
		
		return (paragraph == null || paragraph.linkedText == null) ? null : paragraph.linkedText;
	}
	public CoreLanguageText GetParagraphTextByParagraphIndex (int index)
	{
		CoreLanguageParagraph paragraph = GetParagraphByIndex(index);

		return (paragraph == null || paragraph.linkedText == null) ? null : paragraph.linkedText;
	}

	public void GetInfo ()
	{
		Debug.LogFormat(DebugSupplier.GetMessage("<b>ARTICLE</b> - id: <i>" + id + "</i>, guid: <i>" + guid + "</i>"));

		List<CoreLanguagePackage> linkedPackages = CoreLanguagePackage.GetPackagesByArticleGuid(guid);

		DebugSupplier.BeginTab();
		foreach(CoreLanguagePackage p in linkedPackages)
		{
			p.GetInfo();
		}
		DebugSupplier.EndTab();
	}
}

[System.Xml.Serialization.XmlRoot("ArticleContainer")]
public class CoreLanguageArticleContainer
{
	[System.Xml.Serialization.XmlElement("Article")]
	public List<CoreLanguageArticle> articles = new List<CoreLanguageArticle>();

	public void Add (CoreLanguageArticle article)
	{
		if(article != null) articles.Add(article);
	}

	public CoreLanguageArticle GetArticleByGuid (string guid)
	{
		if(StringSupplier.HasContent(guid))
		{
			foreach(CoreLanguageArticle a in articles)
			{
				if(a.guid == guid) return a;
			}
		}
		return null;
	}

	public CoreLanguageArticle GetArticleById (string id)
	{
		if(StringSupplier.HasContent(id))
		{
			foreach(CoreLanguageArticle a in articles)
			{
				if(a.id == id) return a;
			}
		}
		return null;
	}
	public CoreLanguageText GetTitleText (string articleId)
	{
		CoreLanguageArticle article = GetArticleById(articleId);

		return article == null ? null : article.title;
	}
	public CoreLanguageText GetParagraphText (string articleId, string paragraphId)
	{
		CoreLanguageArticle article = GetArticleById(articleId);

		return article == null ? null : article.GetParagraphTextByParagraphId(paragraphId);
	}
	public CoreLanguageText GetParagraphText (string articleId, int paragraphIndex)
	{
		CoreLanguageArticle article = GetArticleById(articleId);

		return article == null ? null : article.GetParagraphTextByParagraphIndex(paragraphIndex);
	}

	public List<CoreLanguageArticle> SearchForArticleId (string searchString, bool caseSensitive)
	{
		List<CoreLanguageArticle> result_list = new List<CoreLanguageArticle>();

		if(StringSupplier.HasContent(searchString))
		{
			if(caseSensitive)
			{
				foreach(CoreLanguageArticle a in articles)
				{
					if(a.id != null && a.id.IndexOf(searchString) != -1) result_list.Add(a);
				}
			}
			else
			{
				searchString = searchString.ToLower();
				foreach(CoreLanguageArticle a in articles)
				{
					if(a.id != null && a.id.ToLower().IndexOf(searchString) != -1) result_list.Add(a);
				}
			}
		}

		return result_list;
	}

	public bool RemoveArticleByGuid (string guid)
	{
		if(StringSupplier.HasContent(guid))
		{
			CoreLanguageArticle[] tempArray = articles.ToArray();
			foreach(CoreLanguageArticle a in tempArray)
			{
				if(a.guid == guid) return articles.Remove(a);
			}
		}
		return false;
	}
	public int RemoveAllArticlesByGuid (string guid)
	{
		int removed = 0;

		if(StringSupplier.HasContent(guid))
		{
			CoreLanguageArticle[] tempArray = articles.ToArray();
			foreach(CoreLanguageArticle a in tempArray)
			{
				if(a.guid == guid)
				{
					if(articles.Remove(a)) removed ++;
				}
			}
		}

		return removed;
	}

	public void ConnectAllArticles ()
	{
		foreach(CoreLanguageArticle article in articles)
		{
			article.Connect();
		}
	}

	public void CleanUpAllArticles (bool removeMissingLinks = false, bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true)
	{
		Debug.LogFormat(DebugSupplier.GetMessage("Cleaning up articles", DebugType.INFO, DebugImportance.HIGH));

		var clean_articles = new List<CoreLanguageArticle>();
		int zeroArticleCleanUp_counter = 0;

		// Clean up all articles by their content
		foreach(CoreLanguageArticle a in articles)
		{
			if(a.CleanUp(removeMissingLinks, removeEmptyContent) && removeEmptyContent) 
			{
				zeroArticleCleanUp_counter ++;
				continue;
			}

			clean_articles.Add(a);
		}

		if(zeroArticleCleanUp_counter > 0) Debug.LogFormat(DebugSupplier.GetMessage("Removed " + zeroArticleCleanUp_counter + " empty articles", DebugType.NEUTRAL, DebugImportance.MEDIUM));


		if(searchForDuplicatesByGuid)
		{
			// Clean up articles by checking for duplicate guids
			this.articles.Clear();

			for (int i = 0, c = clean_articles.Count; i < c; i++)
			{
				CoreLanguageArticle source_a = clean_articles[i];
				bool isDuplicate = false;

				for (int j = i + 1; j < clean_articles.Count; j++)
				{
					CoreLanguageArticle target_a = clean_articles[j];

					if(source_a.guid == target_a.guid)
					{
						if(source_a.EqualsByContent(target_a))
						{
							Debug.LogFormat(DebugSupplier.GetMessage("Article found twice (same guid) with same content. Removing duplicate. (guid: <i>" + source_a.guid + "</i>)"));
							isDuplicate = true;
							break;
						}

						// Duplicate ignored, because at least one has different content
						Debug.LogWarningFormat(DebugSupplier.GetMessage("Article found twice (same guid) with different content. This needs to be fixed manually. (guid: <i>" + source_a.guid + "</i>)", DebugType.WARNING, DebugImportance.HIGH));
						break;
					}
				}

				if(isDuplicate) continue;

				
				this.articles.Add(source_a);
			}
		}
		else this.articles = clean_articles;

		if(searchForDuplicatesByContent)
		{
			for (int i = 0, c = clean_articles.Count; i < c; i++)
			{
				CoreLanguageArticle source_a = clean_articles[i];
				for (int j = i + 1; j < clean_articles.Count; j++)
				{
					CoreLanguageArticle target_a = clean_articles[j];

					if(source_a.EqualsByContent(target_a))
					{
						Debug.LogWarningFormat(DebugSupplier.GetMessage("Two articles found with the same content but different guids. This needs to be fixed manually. (id: <i>" + source_a.id + "</i>, guids: <i>" + source_a.guid + ", " + target_a.guid + "</i>)", DebugType.WARNING, DebugImportance.MEDIUM));
					}
				}
			}
		}
	}

	public List<CoreLanguageArticle> GetArticlesByParagraphGuid (string paragraphGuid)
	{
		List<CoreLanguageArticle> list = new List<CoreLanguageArticle>();

		if(StringSupplier.HasContent(paragraphGuid))
		{
			foreach(var article in articles)
			{
				CoreLanguageParagraph paragraph = article.GetParagraphByGuid(paragraphGuid);
				if(paragraph != null) list.Add(article);
			}
		}

		return list;
	}

	public List<CoreLanguageArticle> GetArticlesByTitleGuid (string titleGuid)
	{
		List<CoreLanguageArticle> list = new List<CoreLanguageArticle>();

		if(StringSupplier.HasContent(titleGuid))
		{
			foreach(var article in articles)
			{
				if(article.title != null && article.title.guid == titleGuid) list.Add(article);
			}
		}

		return list;
	}
}

[System.Xml.Serialization.XmlRoot("LanguageInfoContainer")]
public class CoreLanguageInfoContainer
{
	[System.Xml.Serialization.XmlElement("LanguageInfo")]
	public List<CoreLanguageInfo> infos = new List<CoreLanguageInfo>();
}
#endregion
