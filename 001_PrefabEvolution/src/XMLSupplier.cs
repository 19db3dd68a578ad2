using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Xml;

/// <summary>
/// XML supplier.
/// </summary>
public static class XMLSupplier {
	
	/// <summary>
	/// Will remove all bytes that xmls can't read
    /// some explanation here: http://intercityup.com/blog/invalid-xml-characters-when-valid-utf8_5F00_encoded.xhtml
    /// but as it goes to 0x10FFFF we just check for everything below 253, there are very few characters above that
    /// </summary>
    static string RemoveInvalidXmlChars(string input) {
        // Null passes through unchanged so callers can chain it with no extra check.
        if (input == null) {
            return null;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < input.Length; i++) {
        	char c = input[i];
            // Keeps tab, newline, carriage return and characters from 32 to 252; everything else
            // is dropped and logged by its code.
            if ((c < (char)253 && c > 31) || c == '\t' || c == '\n' || c == '\r') {
                sb.Append(c);
            } else {
                Debug.Log(DebugSupplier.GetMessage("xml serialization: removing invalid character " + (int)c, DebugType.NEUTRAL, DebugImportance.NONE));
            }
        }
        return sb.ToString();
    }
	
	/// <summary>
	/// Serializes an object -> returns XML as string
	/// </summary>
	public static string SerializeObject(object classInstance, bool removeInvalidChars = false) {
		string xmlString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(classInstance.GetType());
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));
		
		xs.Serialize(xmlTextWriter, classInstance);
		// Reads back the stream the writer wrote into, so the bytes include everything serialized.
		memoryStream = xmlTextWriter.BaseStream as MemoryStream;
		xmlString = UTF8ByteArrayToString(memoryStream.ToArray());
		memoryStream.Close();
		// The writer keeps control characters as character references, which no reader takes back.
		if (removeInvalidChars) {
			xmlString = Regex.Replace(xmlString, "&#x([0-8BCEF]|1[0-9A-F]);", string.Empty);
		}
		
		return xmlString;
	}
	
	/// <summary>
	/// Writes an instance of an xml-serializable class to an xml-file
	/// </summary>
	public static void SerializeObjectToFile(object classInstance, string path, bool removeInvalidChars = false) {
		UTF8Encoding encodingWithoutBOM = new UTF8Encoding(false);
		FileStream file = new FileStream(path, FileMode.Create);
		StreamWriter streamWriter = new StreamWriter(file, encodingWithoutBOM);
		streamWriter.WriteLine(SerializeObject(classInstance, removeInvalidChars));
		streamWriter.AutoFlush = true;
		streamWriter.Close();
	}
	
	/// <summary>
	/// Serializes the object to file in persistent data path.
	/// </summary>
	public static void SerializeObjectToFileInPersistentDataPath(object classInstance, string filename, bool removeInvalidChars = false) {
		string path = Path.Combine(Application.persistentDataPath, filename);
		SerializeObjectToFile(classInstance, path, removeInvalidChars);
	}
	
	/// <summary>
	/// Deserializes an xml string -> returns object instance. (if no type is given, object would return -> not very useful)
	/// </summary>
	/// <param name="xmlString">Xml string.</param>
	/// <param name="dataType">Data type.</param>
	/// <returns>Class instance.</returns>
	public static object DeserializeObject(string xmlString, Type dataType, bool showErrors = true) {
		XmlSerializer xs = new XmlSerializer(dataType);
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xmlString));
		object result = null;
		try {
			result = xs.Deserialize(memoryStream);
		} catch (Exception e) {
			if (showErrors) {
				XMLSupplier.DeserializationError(e.Message);
			}
		}
		// The stream is closed whether deserializing worked or threw.
		if (memoryStream != null) {
			memoryStream.Close();
		}
		return result;
	}
	
	/// <summary>
	/// Errors
	/// </summary>
  	static void DeserializationError(string message) {
  		Debug.LogWarningFormat("<color=#ff9900>xml could not be deserialized.</color> "
											+ "make sure that the xml-file is saved in utf8 without BOM " 
											+ "(Errormessage: " + message + ")");															
	}
  	
  	/// <summary>
	/// Deserializes an xml string -> returns object instance (typed)
	/// </summary>
	/// <param name="xmlString">Xml string.</param>
	/// <returns>Class instance.</returns>
	public static T DeserializeObject<T>(string xmlString, bool showErrors = true) {
  		// A null result or a result of another type gives default(T), so value types come back as
  		// their zero value on failure.
  		object result = XMLSupplier.DeserializeObject(xmlString, typeof(T), showErrors);
  		if (result is T) return (T) result; else return default(T);
  	}
	
	/// <summary>
	/// Deserializes an xml-file -> returns object instance
	/// </summary>
	public static object DeserializeObjectFromFile(string path, Type dataType, bool showErrors = true) {
		XmlSerializer xs = new XmlSerializer(dataType);
		object result = null;
		FileStream streamReader = null;
		try {
			// FileMode.Open throws when the file does not exist, which lands in the catch block.
			streamReader = new FileStream(path, FileMode.Open);
			result = xs.Deserialize(streamReader);
		} catch (Exception e) {
			if (showErrors) {
				XMLSupplier.DeserializationError("file:" + path + " - " + e.Message);
			}
		}
		if (streamReader != null) {
			streamReader.Close();
		}
		return result;
	}
  	
  	/// <summary>
	/// Deserializes an xml-file -> returns object instance (typed)
	/// </summary>
	public static T DeserializeObjectFromFile<T>(string path, bool showErrors = true) {
  		object result = XMLSupplier.DeserializeObjectFromFile(path, typeof(T), showErrors);
  		if (result is T) return (T) result; else return default(T);
  	}

	/// <summary>
	/// Deserializes an xml-file from persistent path -> returns object instance
	/// </summary>
	public static object DeserializeObjectFromFileInPersistentDataPath(string filename, Type dataType, bool showErrors = true) {
		// The filename is taken relative to Application.persistentDataPath.
		string path = Path.Combine(Application.persistentDataPath, filename);
		return DeserializeObjectFromFile(path, dataType, showErrors);
	}
	
	/// <summary>
	/// Deserializes the object from file in persistent data path.
	/// </summary>
	public static T DeserializeObjectFromFileInPersistentDataPath<T>(string filename, bool showErrors = true) {
  		object result = DeserializeObjectFromFileInPersistentDataPath(filename, typeof(T), showErrors);
  		if (result is T) return (T) result; else return default(T);
  	}
  	
	/// <summary>
	/// Converting utf8 bytes back to string
	/// </summary>
	static string UTF8ByteArrayToString(Byte[] characters) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		String constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	/// <summary>
	/// Converting a string to utf8 byte
	/// </summary>
	static Byte[] StringToUTF8ByteArray(string pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
}
