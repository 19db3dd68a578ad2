using UnityEngine;
using System.IO;

/// <summary>
/// Deletes every picture the content file never mentions and writes their names and a total to
/// unused_pictures.txt.
/// </summary>
public class PictureChecker : MonoBehaviour {

  public TextAsset dictionaryTextFile;
  string theWholeFileAsOneLongString;

  void Start () {

  // *** UNUSED PICTURES CHECKER ***

  // Maak een textbestand aan, opent het, en overschrijft het

  StreamWriter newtask = new StreamWriter("Assets/book/unused_pictures.txt");


  // Haal alle tekst uit het tekstbestand
  theWholeFileAsOneLongString = dictionaryTextFile.text;


    DirectoryInfo info = new DirectoryInfo("Assets/book/resources/book/Media/pictures");

    FileInfo[] files = info.GetFiles();

    int picturesThatAreUnused = 0;
    int picturesThatAreUsed = 0;

    // Each name needs a dot or Substring throws. A .meta file strips to its picture's name, so it
    // shares that picture's fate but is never counted or listed.
    foreach (FileInfo file in files) {

		// Pak de left tot het punt
		string pictureWithoutExtension = file.Name.Substring(0,file.Name.IndexOf ('.'));

		// Kijk of plaat bekend is in het bestand
		if (theWholeFileAsOneLongString.Contains (pictureWithoutExtension))
		{
			UnityEngine.Debug.Log("+++++++ USED: " + file.Name);	
			picturesThatAreUsed++;
		} else {
			// Verwijder de ongebruikte plaat
			file.Delete();
			
			if (!file.Name.EndsWith("meta")) {
				UnityEngine.Debug.Log (file.Name);

				newtask.WriteLine(file.Name); // Slaat de naam op in het bestand

				picturesThatAreUnused++;
			}
			 } 

	}

		UnityEngine.Debug.Log (string.Empty + picturesThatAreUnused + " pictures are unused");
		UnityEngine.Debug.Log (string.Empty + picturesThatAreUsed + " pictures are used");

	newtask.WriteLine(string.Empty + picturesThatAreUnused + " total");
	newtask.Flush();

	// ******************************************
  }

}
