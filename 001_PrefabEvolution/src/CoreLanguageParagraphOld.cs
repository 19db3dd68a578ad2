/*
 * An XML-serialized paragraph of a term's content, carrying text, a link, an event name or a
 * picture path. Connect stores the parent content so that index can be found. A picture is loaded
 * for PICTURE and EVENT_ICON types but handed out only for PICTURE. CreateClone and
 * RestoreFromClone copy every field except the loaded picture and the parent link.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class CoreLanguageParagraphOld {

	private static CoreLanguageParagraphOld _emptyParagraph;

	[XmlAttribute("uid")]
	public string id;
	[XmlAttribute("type")]
	public CoreLanguageParagraphType type;
	[XmlAttribute("text")]
	public string text;
	[XmlAttribute("path")]
	public string path;
	[XmlAttribute("url")]
	public string url;
	[XmlAttribute("event")]
	public string eventName;
	[XmlAttribute("needsEditing")]
	public bool needsEditing;

	[XmlIgnore]
	public object referenceObject;
	[XmlIgnore]
	public CoreLanguageTermContent parentLanguageTermContent;
	/// <summary>
	/// Position of this paragraph within its parent's paragraphs array, or -1 when it is not
	/// connected or not found there.
	/// </summary>
	[XmlIgnore]
	public int index {
		get {
			if(parentLanguageTermContent != null) {
				return Array.IndexOf(parentLanguageTermContent.paragraphs, this);
			}
			return -1;
		}
	}

	public void Connect(CoreLanguageTermContent parentLanguageTermContent) {
		this.parentLanguageTermContent = parentLanguageTermContent;
	}

	private Texture2D picture;
	public Texture2D GetPicture() {
		if(type == CoreLanguageParagraphType.PICTURE) {
			return picture;
		}
		return null;
	}

	/// <summary>
	/// With reloadPicture set, the picture passed in is replaced right away by the one loaded from
	/// path, if the type is PICTURE or EVENT_ICON.
	/// </summary>
	public void SetExternalPicture(string path, Texture2D picture, bool reloadPicture) {
		this.path = path;
		this.picture = picture;
		if(reloadPicture) {
			ReloadPicture();
		}
	}

	public void ReloadPicture() {
		if(type == CoreLanguageParagraphType.PICTURE || type == CoreLanguageParagraphType.EVENT_ICON) {
			picture = ResourceSupplier.LoadResource(path, typeof(Texture2D)) as Texture2D;
		}
	}

	/// <summary>
	/// One shared, lazily created instance with all fields at their defaults.
	/// </summary>
	public static CoreLanguageParagraphOld emptyParagraph {
		get {
			if(_emptyParagraph == null) {
				_emptyParagraph = new CoreLanguageParagraphOld();
			}
			return _emptyParagraph;
		}
	}

	public CoreLanguageParagraphOld CreateClone() {
		return new CoreLanguageParagraphOld() {
			id = id,
			type = type,
			text = text,
			url = url,
			path = path,
			eventName = eventName,
			referenceObject = referenceObject,
			needsEditing = needsEditing
		};
	}

	public void RestoreFromClone(CoreLanguageParagraphOld clone) {
		id = clone.id;
		type = clone.type;
		text = clone.text;
		url = clone.url;
		path = clone.path;
		eventName = clone.eventName;
		referenceObject = clone.referenceObject;
		needsEditing = clone.needsEditing;
	}
}
