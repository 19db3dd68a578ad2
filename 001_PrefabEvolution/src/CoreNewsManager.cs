using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.Linq;
using System.Text;

public class CoreNewsManager : MonoBehaviour
{
	public static CoreNewsEntry[] news = new CoreNewsEntry[0];
	
	#region static functions

	public static void LoadNews()
	{
		if(newsLoaded)
		{
			return;
		}
		
		// The random query value helps to avoid a cached copy of the file.
		string newsLocation = ClassSupplier.GetStaticFieldOfClass("CoreBaseData", "newsLocation", "http://intranet.example/data/news.xml").ToString();
		
		//Attaches a CoreNewsManager component to the core object and starts a coroutine on that component, so that it can be destroyed after having finished.
		instance = CoreBase.instance.gameObject.AddComponent<CoreNewsManager>();
		instance.StartCoroutine(CoreNewsManager.LoadNewsXMLFromURL(newsLocation + "?r=" + UnityEngine.Random.Range(0, 100000)));
	}
	
	private static IEnumerator LoadNewsXMLFromURL(string url)
	{
		//Loads XML from the url given
		WWW xmlText = new WWW(url);
		yield return xmlText;

		//handle news file
		if(xmlText.error == null)
		{
			//Load from XML
			CoreNewsEntryContainer newsContainer = XMLSupplier.DeserializeObject<CoreNewsEntryContainer>(xmlText.text, true);

            List<CoreNewsEntry> relevantNews = new List<CoreNewsEntry>();
            if (newsContainer.news != null)
            {
                foreach (CoreNewsEntry n in newsContainer.news)
                {
                    if (n.IsRelevant())
                    {
                        relevantNews.Add(n);
                    }
                }
            }
			news = relevantNews.ToArray();

			//Check if there is new news
			if(news.Length > 0 && news[0].date != PlayerPrefs.GetString("coreBase_newestNewsDate", string.Empty))
			{
				//Save it for future events
				PlayerPrefs.SetString("coreBase_newestNewsDate", news[0].date);

				//Notify listeners about the new news
				CoreEventSystem.DispatchEvent("coreBase_newNews");
			}
		}
		else
		{
			//News loading failed.
			Debugger.LogError("news not loaded: " + xmlText.error, Debugger.DebugLevel.LOW);
		}

		// Set even after a failed load, so later calls do not retry.
		newsLoaded = true;

		Destroy(instance);
		instance = null;
	}
	#endregion

	#region private fields
	
	private static bool newsLoaded;
	private static CoreNewsManager instance;

    #endregion
}
