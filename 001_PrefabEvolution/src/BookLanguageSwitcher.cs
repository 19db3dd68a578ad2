/*
 * Cycles the book through its supported languages from a button and shows the current language's
 * flag; after each switch it rebuilds the book in edit or normal mode and shows the toolbar.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookLanguageSwitcher : MonoBehaviour 
{
    public Image flagImage;
    
	public void UpdateFlag()
	{
        flagImage.sprite = CoreLanguageInfo.GetFlag(CoreLanguageSystem.currentLanguage);
    }
	
	void Start()
    {
		// With a single language there is nothing to switch, so the control hides itself.
		if(CoreLanguageSystem.supportedLanguages.Length == 1)
		{
			gameObject.SetActive(false);
		}
		
		UpdateFlag();
	}
	
	public void SwitchLanguage()
	{
        var languages = CoreLanguageSystem.supportedLanguages;
		
		if(languages.Length > 0)
		{
			int curLang = -1;

			for(int i = 0; i < languages.Length; i++)
			{
				if(languages[i] == CoreLanguageSystem.currentLanguage)
				{
					curLang = i;
					break;
				}
			}
			
			// Wraps around: with three languages, index 2 goes to 0, and an unmatched current
			// language (-1) picks index 0.
			curLang = (curLang + 1) % languages.Length;

            BookLanguageSystem.SetLanguage(languages[curLang].id);
        }

        if(BookControl.editMode)
        {
            BookEditor.ReconstructBook(0);
        }
        else
        {
            BookControl.ReconstructBook(0);
        }
		
		UpdateFlag();

        BookToolbar.Show();
    }
}
