using UnityEngine;

public class CoreUIQuitInfoboxContent : CoreUIInfoboxContent{

    public static CoreUIQuitInfoboxContent instance;

    public CoreUIQuitInfoboxContent() { }

    public void Start()
    {
        Init();

        instance = this;

        infobox.gameObject.name = "QuitInfobox";

        //infobox optionen setzen, um den titel, den close button und den semi transparenten hintergrund zu aktivieren
        infobox.SetOptions(true,false,false,true,false, false, false,true);

        //position und größe der infobox einstellen
        infobox.SetRelativePosition(0.2f, 0.3f, 0.8f, 0.7f);

        infobox.AddTermTextButton("core_system", "yes", YesButtonClick);
        // The last argument marks "no" as the default button.
        infobox.AddTermTextButton("core_system", "no", infobox.Close, true);
    }

    private void YesButtonClick()
    {
        Application.Quit();
    }

    public void OnDestroy(){
        instance = null;
    }
}
