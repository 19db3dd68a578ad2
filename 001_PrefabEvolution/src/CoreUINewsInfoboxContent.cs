/*
 * Shows one entry at a time from CoreNewsManager.news inside an infobox, with < and > buttons to
 * step through them. Start sets up the infobox and its buttons and shows index 0. Each step calls
 * ShowNews, which replaces the paragraph objects, and then CheckButtons disables whichever
 * direction would leave the array. A higher index is treated as older. The static instance points
 * at the live panel until it is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//showing the news
public class CoreUINewsInfoboxContent : CoreUIInfoboxContent{
    
    public static CoreUINewsInfoboxContent instance;

    CoreUITextButton olderButton;
    CoreUITextButton newerButton;

    int currentNewsIndex = 0;

    CoreNewsEntry[] news;

	public CoreUITextSetter dateText;
	public RectTransform contentContainer;
    /// <summary>
    /// Paragraph objects created for the shown entry. ShowNews destroys and clears them before
    /// building the next entry.
    /// </summary>
    List<CoreUITextSetter> paragraphTexts = new List<CoreUITextSetter> ();

    public CoreUINewsInfoboxContent (){}

    public void Start(){

        instance = this;

        Init ();

        infobox.gameObject.name = "NewsInfobox";

        //infobox optionen setzen, um den titel, den close button und den semi transparenten hintergrund zu aktivieren
        infobox.SetOptions(false, false, true,true,true,true,true,true);

        //position und größe der infobox einstellen
        infobox.SetRelativePosition(0.1f, 0.1f, 0.9f, 0.9f);

        //den titel setzen
        infobox.titleTextSetter.SetTermText("core_news_notification");

        olderButton = infobox.AddTextButton("<", OlderButtonClick,false);
        newerButton = infobox.AddTextButton(">", NewerButtonClick,false);

        //close button hinzufügen
        infobox.AddTermTextButton("core_system", "close",infobox.Close);

        //hole die systemweiten verfügbaren news
        news = CoreNewsManager.news;

        //zeige die erste news
        ShowNews(currentNewsIndex);
    }

    public void OnDestroy(){
        instance = null;
    }

    void ShowNews(int index){

		//loesche alte news
		for (int i = 0; i < paragraphTexts.Count; i++) {
            Destroy(paragraphTexts[i].gameObject);
		}
        paragraphTexts.Clear();

		// An index outside the array clears the paragraphs, shows the no-news text and returns
		// without changing currentNewsIndex or the buttons. With no news at all, any index lands
		// here.
		if (index < 0 || index > news.Length-1) {
			dateText.SetTermText("core_news_notification", "no_news_available");
			return;
		}

        //der index wird gesetzt
        currentNewsIndex = index;

        //hole news
        CoreNewsEntry t = news[index];

		//zeige news texte
		dateText.SetNormalText(currentNewsIndex+1+"/"+news.Length+" - "+t.date);

        for (int i = 0; i < t.paragraphs.Length; i++){
            var newParagraph = CoreUISupplier.InstantiateObject<CoreUITextSetter>(CoreUILayout.coreUITermText,contentContainer,false);
            newParagraph.SetNormalText(t.paragraphs[i].text);
            paragraphTexts.Add(newParagraph);
        }

        CheckButtons();
    }


    void CheckButtons()
    {
        // At index 0 nothing is newer, and at the last index nothing is older. With a single
        // entry, both buttons are disabled.
        if(currentNewsIndex <= 0)
        {
            newerButton.interactable = false;
        }
        else
        {
            newerButton.interactable = true;
        }

        if (currentNewsIndex >= news.Length-1)
        {
            olderButton.interactable = false;
        }
        else
        {
            olderButton.interactable = true;
        }
    }

    void OlderButtonClick()
    {
        ShowNews(currentNewsIndex + 1);
    }

    void NewerButtonClick()
    {
        ShowNews(currentNewsIndex - 1);
    }
}
