/*
 * Slides a menu sideways by its own width, with Open and Close each restarting a short animation
 * that Update runs. Both methods reset fadingTime to 0 and set a direction flag, and Update
 * advances fadingTime toward 1, so each action button creates a panel and then starts the menu
 * closing.
 */
using UnityEngine;

public class CoreLanguageEditorMenu : MonoBehaviour
{
    private bool opening;
    private bool closing;
    private float fadingTime;
    public RectTransform myRectTransform;

    private void Awake()
    {
        // Starts at X 0 with fadingTime 1, so Update leaves it still until Open or Close runs.
        this.myRectTransform.anchoredPosition = GeometrySupplier.ChangeX(this.myRectTransform.anchoredPosition, 0f);
        this.fadingTime = 1f;
    }

    public void Open()
    {
        this.fadingTime = 0f;
        this.opening = true;
        this.closing = false;
    }

    public void Close()
    {
        this.fadingTime = 0f;
        this.opening = false;
        this.closing = true;
    }

    public void Search()
    {
        CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.Search, null, null, null, null);
        this.Close();
    }

    public void CloseAll()
    {
        CoreLanguageEditor.CloseAllPanels();
        this.Close();
    }

    public void ShowLoadedPackages()
    {
        CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.PackagesInfo, null, null, null, null);
        this.Close();
    }

    public void ImportOldFile()
    {
        CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ImportOldFile, null, null, null, null);
        this.Close();
    }

    private void Update()
    {
        if (this.fadingTime < 1f)
        {
            // Advances by 3 per second, so one slide takes about a third of a second.
            this.fadingTime = Mathf.MoveTowards(this.fadingTime, 1f, Time.smoothDeltaTime * 3f);
            float num = 0f;
            if (this.opening)
            {
                num = Transition.Calc(3, 0, this.fadingTime);
            }
            else
            {
                num = 1f - Transition.Calc(3, 0, this.fadingTime);
            }
            // The X offset is (1 - num) times the width, e.g. width 400 and num 0.25 give X 300,
            // and num 1 puts it back at 0.
            this.myRectTransform.anchoredPosition = GeometrySupplier.ChangeX(this.myRectTransform.anchoredPosition, (1f - num) * this.myRectTransform.rect.width);
        }
    }
}
