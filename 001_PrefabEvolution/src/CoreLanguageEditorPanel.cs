/*
 * Defines one floating panel of the language editor: SetContent fills the content area with
 * labels, entries, inputs, switches and spacers for a package, article, paragraph or text, for the
 * old-file import, or for a search and its results. Input and switch callbacks often open a
 * further panel through CoreLanguageEditor.CreatePanel, passing this panel and the pressed button
 * so the new panel can be linked back to it. Refreshing clears the content and rebuilds it from
 * the stored type and data. Update does three things: it switches scrolling on or off, drops the
 * link when the linked panel closes, and animates the open and close width before the panel
 * becomes interactive or is destroyed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CoreLanguageEditorPanel : MonoBehaviour
{
    /// <summary>
    /// Selects which view SetContent builds. The string data passed with it means something
    /// different per case: a resource file name for ImportOldFileResult, a guid for the Info views,
    /// and the search string for SearchResult.
    /// </summary>
    public enum ContentType
    {
        PackagesInfo,

        ImportOldFile,
        ImportOldFileResult,
        PackageInfo,
        ArticleInfo,
        ParagraphInfo,
        TextInfo,
        Search,
        SearchResult,
    }


    /// <summary>
    /// Layout setter whose widthMulti Update animates between 0 and 33 while the panel opens or
    /// closes.
    /// </summary>
    public CoreUILayoutSetter maskLayoutSetter;
    public CanvasGroup canvasGroup;
    public CoreUIButton closeButton;
    public CoreUIButton refreshButton;

    public Text titel;
    public Image typeImage;
    public Sprite packageIcon;
    public Sprite articleIcon;
    public Sprite paragraphIcon;
    public Sprite textIcon;
    public Sprite searchIcon;

    /// <summary>
    /// Connector drawn between the element that opened this panel and the panel itself; it stays
    /// null when SetLink has nothing to attach to.
    /// </summary>
    public CoreLanguageEditorPanelLink link;
    public RectTransform content;
    /// <summary>
    /// Argument of the current view, kept so UpdateContent can rebuild the same view.
    /// </summary>
    public string data;

    public GameObject entryPrefab;
    public GameObject labelPrefab;
    public GameObject inputPrefab;
    public GameObject switchPrefab;
    public GameObject spacePrefab;

    public ScrollRect scrollRect;

    /// <summary>
    /// Opening and closing choose the direction of the width animation, and fadingTime runs from 0
    /// to 1 through one animation.
    /// </summary>
    private bool opening;
    private bool closing;
    private float fadingTime;
    public bool isClosing { get { return closing; } }

    /// <summary>
    /// Number of Update calls to wait after new content before scrolling is enabled only for
    /// content taller than the viewport.
    /// </summary>
    private int scrollRectWatchDelay = 3;

    /// <summary>
    /// Filter flags of a Search or SearchResult panel: 0 guid, 1 article id, 2 paragraph id, 3
    /// text, 4 only current language, 5 case sensitive.
    /// </summary>
    private bool[] searchOptions;

    /// <summary>
    /// True until the first SetContent finishes, so a SearchResult panel copies the shared options
    /// only once and keeps them on later refreshes.
    /// </summary>
    private bool firstContentUpdate = true;

    public ContentType type;
    /// <summary>
    /// Source of the link: either the element passed to SetLink, or the panel and data it can be
    /// looked up from again in UpdateLink.
    /// </summary>
    private RectTransform linkTransform;
    private CoreLanguageEditorPanel linkPanel;
    private string linkData;

    /// <summary>
    /// Panel most recently opened from this one, closed when another follow-up replaces it.
    /// </summary>
    private CoreLanguageEditorPanel followUpPanel;

    /// <summary>
    /// Shared between panels: a Search panel writes a copy of its filter flags here just before it
    /// creates the SearchResult panel, and that new panel reads it on its first content build.
    /// </summary>
    private static bool[] tmpSearchOptions;

    /// <summary>
    /// Replaces the remembered follow-up panel. The previous one is closed unless Ctrl or Shift is
    /// held, so holding a modifier keeps several result panels open side by side.
    /// </summary>
    public void SetFollowUpPanel(CoreLanguageEditorPanel followUpPanel)
    {
        if (this.followUpPanel != null &&
            !Input.GetKey(KeyCode.LeftControl) &&
            !Input.GetKey(KeyCode.RightControl) &&
            !Input.GetKey(KeyCode.LeftShift) &&
            !Input.GetKey(KeyCode.RightShift))
        {
            this.followUpPanel.Close();
        }

        this.followUpPanel = followUpPanel;
    }

    /// <summary>
    /// Appends the elements of the chosen view to content. It does not clear existing children
    /// itself, so a second call on a filled panel needs the clearing step in UpdateContent first.
    /// It also resets the scroll watch so the new content gets three frames before scrolling is
    /// decided.
    /// </summary>
    public void SetContent(ContentType contentType, string data = null)
    {
        scrollRectWatchDelay = 3;
        scrollRect.enabled = true;

        type = contentType;
        this.data = data;

        switch (type)
        {
            case ContentType.ImportOldFile:

                titel.text = "Import old file";
                typeImage.sprite = packageIcon;

                AddLabel("Import a file within a resources folder:");

                // Pressing the button opens an ImportOldFileResult panel with the typed file name
                // as its data, linked from this button.
                CoreLanguageEditorPanelInput importInput = AddInput("File: ", "HeartMarker_v1.0_2015-12-08", "Import");
                importInput.callbackAction = fileName =>
                {
                    CoreLanguageEditor.CreatePanel(ContentType.ImportOldFileResult, fileName, importInput.executeButton.transform as RectTransform, this);
                };

                break;
            case ContentType.ImportOldFileResult:

                titel.text = "Import Result";
                typeImage.sprite = packageIcon;

                AddLabel("Importing " + data);

                // The name is loaded as a text resource; null or empty text is reported as a
                // missing file and nothing is converted.
                string oldLanguageXmlText = ResourceSupplier.LoadText(data);

                if (string.IsNullOrEmpty(oldLanguageXmlText))
                {
                    AddError("File not found");
                }
                else
                {
                    CoreLanguageContainer coreLanguageContainer = XMLSupplier.DeserializeObject<CoreLanguageContainer>(oldLanguageXmlText);

                    if (coreLanguageContainer == null)
                    {
                        AddError("File can not be deserialized to CoreLanguageContainer");
                    }
                    else
                    {
                        AddSpace(2);

                        // The handler is added only around Convert, so messages the converter
                        // sends through DebugSupplier appear as small colored labels inside this
                        // panel and not afterwards.
                        DebugSupplier.messageInterceptors += AddDebugLabel;
                        CoreLanguagePackage newPackage = CoreLanguageSystemConverter.Convert(coreLanguageContainer);
                        DebugSupplier.messageInterceptors -= AddDebugLabel;

                        AddSpace(2);

                        // The new package takes the imported file name as its id. The same name
                        // forms the file name, so importing "Foo" saves "Foo_LanguagePackage.xml"
                        // under loadedLanguagesPath.
                        newPackage.id = data;

                        string savePath = CoreLanguageSystem.loadedLanguagesPath + data + "_LanguagePackage.xml";

                        AddLabel("Saving package to \"" + savePath + "\"");

                        XMLSupplier.SerializeObjectToFile(newPackage, savePath);

                        // Lists the saved package in CoreLanguageData, so the next start loads it.
                        CoreLanguageRegistrar.UpdateLanguagePackages();
                    }
                }

                break;
            case ContentType.PackagesInfo:

                titel.text = "Loaded Packages";
                typeImage.sprite = packageIcon;

                // Each loaded package gets one entry, which SetPackageContent fills.
                foreach (CoreLanguagePackage package in CoreLanguagePackage.allPackages)
                {
                    AddEntry().SetPackageContent(package);
                }

                break;
            case ContentType.PackageInfo:

                titel.text = "Package";
                typeImage.sprite = packageIcon;

                // The guid line is shown before the lookup, so a failed lookup still shows which
                // guid was asked for.
                AddEntry("Guid: ", data);

                CoreLanguagePackage coreLanguagePackage = CoreLanguagePackage.GetPackageByGuid(data);

                if (coreLanguagePackage == null)
                {
                    AddError("package not found");
                }
                else
                {
                    AddEntry("id: ", coreLanguagePackage.id);

                    // Builds three collapsible groups in turn: articles, paragraphs and texts,
                    // each titled with its count. Every child is created with AddEntry, which puts
                    // it into content, and then attached to the group. UpdatePaths runs once the
                    // group is complete.
                    CoreLanguageEditorPanelEntry articlesInfo = AddEntry("Articles (" + coreLanguagePackage.articleContainer.articles.Count + ")");

                    foreach (CoreLanguageArticle article in coreLanguagePackage.articleContainer.articles)
                    {
                        CoreLanguageEditorPanelEntry child = AddEntry();
                        child.SetArticleContent(article);
                        articlesInfo.AddChild(child);
                    }

                    articlesInfo.UpdatePaths();

                    CoreLanguageEditorPanelEntry paragraphsInfo = AddEntry("Paragraphs (" + coreLanguagePackage.paragraphContainer.paragraphs.Count + ")");

                    foreach (CoreLanguageParagraph paragraph in coreLanguagePackage.paragraphContainer.paragraphs)
                    {
                        CoreLanguageEditorPanelEntry child = AddEntry();
                        child.SetParagraphContent(paragraph);
                        paragraphsInfo.AddChild(child);
                    }

                    paragraphsInfo.UpdatePaths();

                    CoreLanguageEditorPanelEntry textsInfo = AddEntry("Texts (" + coreLanguagePackage.textContainer.texts.Count + ")");

                    foreach (CoreLanguageText text in coreLanguagePackage.textContainer.texts)
                    {
                        CoreLanguageEditorPanelEntry child = AddEntry();
                        child.SetTextContent(text);
                        textsInfo.AddChild(child);
                    }

                    textsInfo.UpdatePaths();
                }

                break;
            case ContentType.ArticleInfo:

                titel.text = "Article";
                typeImage.sprite = articleIcon;

                CoreLanguageArticle coreLanguageArticle = CoreLanguageArticle.GetArticleByGuid(data);

                if (coreLanguageArticle == null)
                {
                    AddError("article not found");
                }
                else
                {
                    AddLabel(coreLanguageArticle.id);

                    // Setting a new id changes the article and then rebuilds every open panel, so
                    // other views that show this id also change.
                    AddInput("new id: ", coreLanguageArticle.id, "set", newId =>
                    {
                        coreLanguageArticle.SetId(newId);
                        CoreLanguageEditor.UpdateAllPanels();
                    });

                    AddEntry("Guid: ", data);

                    CoreLanguageEditorPanelEntry paragraphsInfo = AddEntry("Paragraphs (" + coreLanguageArticle.paragraphs.Count + ")");
                    // Unlike the package view, an article shows its paragraphs expanded from the
                    // start.
                    paragraphsInfo.isExpanded = true;

                    foreach (CoreLanguageParagraph articleParagraph in coreLanguageArticle.paragraphs)
                    {
                        CoreLanguageEditorPanelEntry child = AddEntry();
                        child.SetParagraphContent(articleParagraph);
                        paragraphsInfo.AddChild(child);
                    }

                    paragraphsInfo.UpdatePaths();
                }

                break;
            case ContentType.ParagraphInfo:

                titel.text = "Paragraph";
                typeImage.sprite = paragraphIcon;

                CoreLanguageParagraph coreLanguageParagraph = CoreLanguageParagraph.GetParagraphByGuid(data);

                if (coreLanguageParagraph == null)
                {
                    AddError("pararaph not found");
                }
                else
                {
                    AddLabel(coreLanguageParagraph.id);

                    // Same rename flow as for articles: SetId, then UpdateAllPanels.
                    AddInput("new id: ", coreLanguageParagraph.id, "set", newId =>
                    {
                        coreLanguageParagraph.SetId(newId);
                        CoreLanguageEditor.UpdateAllPanels();
                    });

                    AddEntry("Guid: ", data);
                }

                break;
            case ContentType.TextInfo:

                titel.text = "Text";
                typeImage.sprite = textIcon;

                CoreLanguageText coreLanguageText = CoreLanguageText.GetTextByGuid(data);

                if (coreLanguageText == null)
                {
                    AddError("text not found");
                }
                else
                {
                    // The label shows at most the first 20 characters of the current text content.
                    // Mathf.Min keeps Substring in range for shorter text, so a text of 8
                    // characters is shown whole.
                    AddLabel(coreLanguageText.currentTextContent.Substring(0, Mathf.Min(20, coreLanguageText.currentTextContent.Length)));

                    AddEntry("Guid: ", data);

                    CoreLanguageEditorPanelEntry entriesInfo = AddEntry("Entries (" + coreLanguageText.entries.Count + ")");
                    entriesInfo.isExpanded = true;

                    foreach (CoreLanguageTextEntry textEntry in coreLanguageText.entries)
                    {
                        CoreLanguageEditorPanelEntry child = AddEntry();
                        child.SetTextEntryContent(textEntry);
                        entriesInfo.AddChild(child);
                    }

                    entriesInfo.UpdatePaths();
                }

                break;
            case ContentType.Search:

                titel.text = "Search";
                typeImage.sprite = searchIcon;

                AddLabel("Search for:");

                // The search field starts with the last string searched, stored in PlayerPrefs.
                CoreLanguageEditorPanelInput searchInput = AddInput(string.Empty, PlayerPrefs.GetString("CoreLanguageEditorSearchValue", string.Empty), "Search");
                searchInput.callbackAction = searchString =>
                {
                    PlayerPrefs.SetString("CoreLanguageEditorSearchValue", searchString);

                    // The flags are cloned into the static field at the moment of searching, so
                    // toggling switches later in this Search panel does not change a result panel
                    // that is already open.
                    tmpSearchOptions = searchOptions.Clone() as bool[];

                    CoreLanguageEditor.CreatePanel(ContentType.SearchResult, searchString, searchInput.executeButton.transform as RectTransform, this);
                };

                AddSpace(2);

                AddLabel("Filter:");

                // Each flag is loaded from PlayerPrefs with false as default, and each switch
                // writes its change straight back, so the next Search panel starts with the same
                // filters.
                searchOptions = new bool[6];

                searchOptions[0] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchGuid", false);
                AddSwitch("search guid", searchOptions[0], switched =>
                {
                    searchOptions[0] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchGuid", searchOptions[0]);
                });

                searchOptions[1] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchArticleId", false);
                AddSwitch("Article id", searchOptions[1], switched =>
                {
                    searchOptions[1] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchArticleId", searchOptions[1]);
                });

                searchOptions[2] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchParagraphId", false);
                AddSwitch("Paragraph id", searchOptions[2], switched =>
                {
                    searchOptions[2] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchParagraphId", searchOptions[2]);
                });

                searchOptions[3] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchText", false);
                AddSwitch("Text", searchOptions[3], switched =>
                {
                    searchOptions[3] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchText", searchOptions[3]);
                });

                searchOptions[4] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchOnlyCurrentLanguage", false);
                AddSwitch("  only current language", searchOptions[4], switched =>
                {
                    searchOptions[4] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchOnlyCurrentLanguage", searchOptions[4]);
                });

                searchOptions[5] = PlayerPrefsX.GetBool("CoreLanguageEditorSearchCaseSensitive", false);
                AddSwitch("case sensitive", searchOptions[5], switched =>
                {
                    searchOptions[5] = switched;
                    PlayerPrefsX.SetBool("CoreLanguageEditorSearchCaseSensitive", searchOptions[5]);
                });

                break;
            case ContentType.SearchResult:

                titel.text = "Search Result";
                typeImage.sprite = searchIcon;

                // Shared budget across all enabled filters. It starts at 100 and is passed by ref
                // to AddHierarchy. Once it reads 0, further matches get no entries and a final
                // error label says the search stopped.
                int limit = 100;

                // Only the first build copies the options from the shared static field; on refresh
                // the panel keeps its own copy, even if another search has since overwritten the
                // static field.
                if (firstContentUpdate)
                {
                    searchOptions = tmpSearchOptions.Clone() as bool[];
                }

                // The search string is tried as a guid for a package, then an article, a paragraph
                // and a text. Only the first kind that matches is shown, with its hierarchy.
                if (searchOptions[0])
                {
                    CoreLanguagePackage foundPackage = CoreLanguagePackage.GetPackageByGuid(data);
                    CoreLanguageArticle foundArticle = CoreLanguageArticle.GetArticleByGuid(data);
                    CoreLanguageParagraph foundParagraph = CoreLanguageParagraph.GetParagraphByGuid(data);
                    CoreLanguageText foundText = CoreLanguageText.GetTextByGuid(data);

                    AddLabel("Guid:");

                    if (foundPackage != null)
                    {
                        AddEntry()
                            .SetPackageContent(foundPackage)
                            .AddHierarchy(this, ref limit);
                    }
                    else if (foundArticle != null)
                    {
                        AddEntry()
                            .SetArticleContent(foundArticle)
                            .AddHierarchy(this, ref limit);
                    }
                    else if (foundParagraph != null)
                    {
                        AddEntry()
                            .SetParagraphContent(foundParagraph)
                            .AddHierarchy(this, ref limit);
                    }
                    else if (foundText != null)
                    {
                        AddEntry()
                            .SetTextContent(foundText)
                            .AddHierarchy(this, ref limit);
                    }
                    else
                    {
                        AddLabel("nothing found");
                    }
                }

                if (searchOptions[1])
                {
                    // Flag 5 is passed as case sensitivity. The group title shows the full number
                    // of matches even when the budget cuts the entries short.
                    System.Collections.Generic.List<CoreLanguageArticle> foundAffectedArticles = CoreLanguageArticle.SearchForArticleId(data, searchOptions[5]);

                    CoreLanguageEditorPanelEntry foundAffectedArticlesInfo = AddEntry("Article Id: (" + foundAffectedArticles.Count + ")");

                    foreach (CoreLanguageArticle foundAffectedArticle in foundAffectedArticles)
                    {
                        Debug.Log(limit);

                        if (limit != 0)
                        {
                            CoreLanguageEditorPanelEntry entry = AddEntry()
                            .SetArticleContent(foundAffectedArticle)
                            .AddHierarchy(this, ref limit);

                            foundAffectedArticlesInfo.AddChild(entry);
                        }

                        foundAffectedArticlesInfo.UpdatePaths();
                    }
                }

                if (searchOptions[2])
                {
                    System.Collections.Generic.List<CoreLanguageParagraph> foundAffectedParagraphs = CoreLanguageParagraph.SearchForParagraphId(data, searchOptions[5]);

                    CoreLanguageEditorPanelEntry foundAffectedParagraphsInfo = AddEntry("Paragraph Id: (" + foundAffectedParagraphs.Count + ")");

                    foreach (CoreLanguageParagraph foundAffectedParagraph in foundAffectedParagraphs)
                    {
                        if (limit != 0)
                        {
                            CoreLanguageEditorPanelEntry entry = AddEntry()
                            .SetParagraphContent(foundAffectedParagraph)
                            .AddHierarchy(this, ref limit);

                            foundAffectedParagraphsInfo.AddChild(entry);
                        }
                    }

                    foundAffectedParagraphsInfo.UpdatePaths();
                }

                if (searchOptions[3])
                {
                    // Text search takes both case sensitivity (flag 5) and the
                    // only-current-language flag (flag 4).
                    System.Collections.Generic.List<CoreLanguageTextEntry> foundAffectedTexts = CoreLanguageText.SearchForTextEntries(data, searchOptions[5], searchOptions[4]);

                    CoreLanguageEditorPanelEntry foundAffectedTextsInfo = AddEntry("Text entries: (" + foundAffectedTexts.Count + ")");

                    foreach (CoreLanguageTextEntry foundAffectedTextEntry in foundAffectedTexts)
                    {
                        if (limit != 0)
                        {
                            CoreLanguageEditorPanelEntry entry = AddEntry()
                            .SetTextEntryContent(foundAffectedTextEntry)
                            .AddHierarchy(this, ref limit);

                            foundAffectedTextsInfo.AddChild(entry);
                        }
                    }

                    foundAffectedTextsInfo.UpdatePaths();
                }

                if (limit == 0)
                {
                    AddError("too much results. stopped.");
                }

                break;
        }

        // Cleared after every view, not only SearchResult, so a later refresh never reloads the
        // shared search options.
        firstContentUpdate = false;
    }

    /// <summary>
    /// Stores where the panel was opened from. A connector is created when a transform is given, or
    /// when a panel and non-empty data are given and the panel can resolve that data to a
    /// transform. p0 is the source and p1 this panel.
    /// </summary>
    public void SetLink(RectTransform linkTransform, CoreLanguageEditorPanel linkPanel, string linkData)
    {
        this.linkPanel = linkPanel;
        this.linkData = linkData;

        if (linkTransform != null || (linkPanel != null && !string.IsNullOrEmpty(linkData)))
        {
            if (linkTransform == null)
            {
                linkTransform = linkPanel.GetLinkTransformByData(linkData);
            }

            if (linkTransform != null)
            {
                link = CoreLanguageEditor.CreateLink(this);
                link.p0 = linkTransform;
                link.p1 = transform as RectTransform;
            }
        }

        this.linkTransform = linkTransform;
    }

    public RectTransform GetLinkTransformByData(string data)
    {
        return null;
    }

    /// <summary>
    /// Refresh: destroys all content children, rebuilds the stored view with the stored data, then
    /// checks the link again.
    /// </summary>
    public void UpdateContent()
    {
        TransformSupplier.DestroyAllChildren(content);

        SetContent(type, data);

        UpdateLink();
    }

    /// <summary>
    /// Acts only when a link exists but has lost its source transform: it asks the linked panel
    /// again for the transform, moves the link end to it if found, and otherwise removes the
    /// connector.
    /// </summary>
    public void UpdateLink()
    {
        if (link != null && linkTransform == null)
        {
            if (linkPanel != null)
            {
                linkTransform = linkPanel.GetLinkTransformByData(linkData);
            }

            if (linkTransform != null)
            {
                link.p0 = linkTransform;
            }
            else
            {
                CoreLanguageEditor.RemoveLink(link);
            }
        }
    }

    /// <summary>
    /// Creates an entry from the prefab, tells it which panel owns it and puts it under content.
    /// Callers fill it with one of the Set methods.
    /// </summary>
    public CoreLanguageEditorPanelEntry AddEntry()
    {
        CoreLanguageEditorPanelEntry entry = Instantiate(entryPrefab).GetComponent<CoreLanguageEditorPanelEntry>();
        entry.parentPanel = this;

        TransformSupplier.SetParentAndReset(entry.transform, content);

        return entry;
    }

    /// <summary>
    /// Variant for a plain description line, with an optional value shown next to it.
    /// </summary>
    CoreLanguageEditorPanelEntry AddEntry(string description, string infoValue = null)
    {
        CoreLanguageEditorPanelEntry entry = Instantiate(entryPrefab).GetComponent<CoreLanguageEditorPanelEntry>();
        entry.parentPanel = this;

        TransformSupplier.SetParentAndReset(entry.transform, content);

        entry.SetInfoContent(description, infoValue);

        return entry;
    }

    /// <summary>
    /// Every label is a new instance of the label prefab under content; the text may hold rich-text
    /// tags.
    /// </summary>
    void AddLabel(string text)
    {
        Text label = Instantiate(labelPrefab).GetComponent<Text>();

        TransformSupplier.SetParentAndReset(label.transform, content);

        label.text = text;
    }

    /// <summary>
    /// Wraps the text in a color tag.
    /// </summary>
    void AddError(string text)
    {
        AddLabel("<color=#990000>" + text + "</color>");
    }

    void AddWarning(string text)
    {
        AddLabel("<color=#999900>" + text + "</color>");
    }

    /// <summary>
    /// Matches the DebugSupplier interceptor signature. It adds a label at size 12 with one color
    /// per DebugType, and adds nothing for types not listed. Inside this method, the parameter
    /// named type hides the panel's type field.
    /// </summary>
    void AddDebugLabel(string text, int tabCount, DebugType type, DebugImportance importance)
    {
        switch (type)
        {
            case DebugType.ERROR:
                AddLabel("<size=12><color=#990000>" + text + "</color></size>");
                break;
            case DebugType.FAIL:
                AddLabel("<size=12><color=#993300>" + text + "</color></size>");
                break;
            case DebugType.WARNING:
                AddLabel("<size=12><color=#663300>" + text + "</color></size>");
                break;
            case DebugType.TRY:
                AddLabel("<size=12><color=#660066>" + text + "</color></size>");
                break;
            case DebugType.INFO:
                AddLabel("<size=12><color=#0033ff>" + text + "</color></size>");
                break;
            case DebugType.NEUTRAL:
                AddLabel("<size=12><color=#ffffff>" + text + "</color></size>");
                break;
            case DebugType.SUCCESS:
                AddLabel("<size=12><color=#005500>" + text + "</color></size>");
                break;
        }
    }

    /// <summary>
    /// Adds a labeled toggle under content. Its callback receives the new state.
    /// </summary>
    CoreLanguageEditorPanelSwitch AddSwitch(string description, bool isSwitched, Action<bool> callbackAction = null)
    {
        CoreLanguageEditorPanelSwitch switchElement = Instantiate(switchPrefab).GetComponent<CoreLanguageEditorPanelSwitch>();

        TransformSupplier.SetParentAndReset(switchElement.transform, content);

        switchElement.Set(description, isSwitched, callbackAction);

        return switchElement;
    }

    /// <summary>
    /// Adds a text field with a button under content. The callback receives the field text when the
    /// button is used.
    /// </summary>
    CoreLanguageEditorPanelInput AddInput(string description, string inputDefaultString, string buttonText, Action<string> callbackAction = null)
    {
        CoreLanguageEditorPanelInput inputElement = Instantiate(inputPrefab).GetComponent<CoreLanguageEditorPanelInput>();

        TransformSupplier.SetParentAndReset(inputElement.transform, content);

        inputElement.Set(description, inputDefaultString, buttonText, callbackAction);

        return inputElement;
    }

    /// <summary>
    /// Adds an empty spacer whose height is heightMulti times the layout unit; the default is 2.
    /// </summary>
    void AddSpace(int space = 2)
    {
        CoreUILayoutSetter spaceElement = Instantiate(spacePrefab).GetComponent<CoreUILayoutSetter>();
        spaceElement.heightMulti = space;

        TransformSupplier.SetParentAndReset(spaceElement.transform, content);
    }

    /// <summary>
    /// Connects the close and refresh buttons and starts the opening animation. The panel cannot be
    /// used until that animation ends in Update.
    /// </summary>
    void Awake()
    {
        closeButton.callbackFunction = Close;
        refreshButton.callbackFunction = UpdateContent;

        opening = true;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// Starts the closing animation from the beginning and removes the panel from the editor's list
    /// and its connector at once. The GameObject itself is destroyed only when the animation ends.
    /// </summary>
    public void Close()
    {
        canvasGroup.interactable = false;
        fadingTime = 0;
        opening = false;
        closing = true;

        CoreLanguageEditor.allPanels.Remove(this);

        if (link != null)
        {
            CoreLanguageEditor.RemoveLink(link);
        }
    }

    void Update()
    {
        // The first three frames after new content skip the check. After that, scrolling is
        // enabled only while content is taller than the viewport.
        if (scrollRectWatchDelay > 0)
        {
            scrollRectWatchDelay--;
        }
        else
        {
            scrollRect.enabled = scrollRect.viewport.rect.height < scrollRect.content.rect.height;
        }

        // When the panel this one was opened from starts closing, the connector is removed and
        // cleared so it is not removed twice.
        if (linkPanel != null && link != null)
        {
            if (linkPanel.isClosing)
            {
                CoreLanguageEditor.RemoveLink(link);
                link = null;
            }
        }

        if (fadingTime < 1)
        {
            // fadingTime rises by three times the smoothed frame time, so one animation lasts
            // about a third of a second.
            fadingTime = Mathf.MoveTowards(fadingTime, 1, Time.smoothDeltaTime * 3);

            float t;

            if (opening)
            {
                t = Transition.Calc(Transition.Elastic.easeOut, Transition.Elastic.easeIn, fadingTime);
            }
            else
            {
                // Closing runs the same easing curve in reverse by subtracting it from 1, so the
                // width shrinks toward 0.
                t = 1 - Transition.Calc(Transition.Elastic.easeOut, Transition.Elastic.easeIn, fadingTime);
            }

            maskLayoutSetter.widthMulti = 33 * t;
            maskLayoutSetter.UpdateLayout();

            // MoveTowards stops exactly at 1, so this equality is reached. Opening then makes the
            // panel interactive, and closing destroys it.
            if (fadingTime == 1)
            {
                if (opening)
                {
                    opening = false;
                    canvasGroup.interactable = true;
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
