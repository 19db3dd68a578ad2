using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Writes each text attribute value from the content file to foo.txt.
/// </summary>
public class XMLChecker : MonoBehaviour {

public TextAsset dictionaryTextFile;
  string theWholeFileAsOneLongString;
  List<string> eachLine;
  string newString = string.Empty;

  void Start () {

    // Stap 1) Maak een textbestand aan, opent het, en overschrijft het

    StreamWriter outputWriter = new StreamWriter("Assets/foo.txt");


    // Stap 2) Haal alle tekst uit het tekstbestand
    theWholeFileAsOneLongString = dictionaryTextFile.text;

    int doneOnCurrentIndex = 0;
    int index = 0;

    // Stap 1) scan voor elke tag

    theWholeFileAsOneLongString = theWholeFileAsOneLongString.Replace ("&#xA;", "§");

    while (index < theWholeFileAsOneLongString.Length) {

      index = theWholeFileAsOneLongString.IndexOf ("text=\"", index);
      if (index < 0)
        break;
      // The value starts 6 past the match, the length of text=": a match at 10 gives index 11 and
      // a value from 16.
      index = index + 1;

       doneOnCurrentIndex = theWholeFileAsOneLongString.IndexOf ("\"", index + 5);
      if (doneOnCurrentIndex < 0)
        break;


      string textValue = theWholeFileAsOneLongString.Substring (index + 5, doneOnCurrentIndex - index - 5);
       UnityEngine.Debug.Log (textValue);



      // Begin opnieuw na 'doneOnCurrentIndex', op zoek naar: '\"'
      index = doneOnCurrentIndex + 1;


      newString += textValue + ("§");

      UnityEngine.Debug.Log (newString);

    }

    // ****

    eachLine = new List<string>();
    // Splitting on § breaks at entry ends and at former &#xA; newlines; the trailing § leaves one
    // empty last line.
    eachLine.AddRange (newString.Split (new char [] { "§"[0] }));

    for (int i = 0; i < eachLine.Count; i++) {
		UnityEngine.Debug.Log(eachLine [i]);
		outputWriter.WriteLine(eachLine[i]);
      
    }


	outputWriter.Flush();

  }
    

  void Update () {
	}

}
