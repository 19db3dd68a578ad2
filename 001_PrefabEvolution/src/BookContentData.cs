/*
 * Book content assets carry an author-readable numeric id. Static helpers here find content by
 * type and guid, and renumber a content list. SortIds walks every chapter, section and cell
 * reference in the book in order. Referenced items get consecutive ids from 0 in order of first
 * appearance, and unreferenced items are numbered after them. The list is then rewritten in that
 * order. Example: list [A, B, C] with references B, A, A gives B=0, A=1, C=2.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class BookContentData : GuidObject
{
	// This does not identify the file, but is an readable ID that authors can give themselves
	[XmlAttribute ("id")]
	public int readableId = -1;

	/// <summary>
	/// Does a linear search of the BookData.instance list for the given type. It returns null when
	/// nothing matches or when the type has no case here, such as NONE or ALL.
	/// </summary>
	public static BookContentData GetContentData (BookContentType type, string guid)
	{
		BookContentData result = null;
		switch (type) {
				case BookContentType.TEXT:
						foreach (BookTextData data in BookData.instance.texts) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.PICTURE:
						foreach (BookPictureData data in BookData.instance.pictures) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.VIDEO:
						foreach (BookVideoData data in BookData.instance.videos) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.SCENE3D:
						foreach (BookScene3DData data in BookData.instance.scenes3D) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.BUTTON:
						foreach (BookButtonData data in BookData.instance.buttons) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.SLIDER:
						foreach (BookSliderData data in BookData.instance.sliders) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;
				case BookContentType.SWITCH:
						foreach (BookSwitchData data in BookData.instance.switches) {
								if (data.guid == guid) {
										result = data;
										break;
								}
						}
						break;

		}
		return result;
	}

	public static void SortIds<T> (List<T> listToSort, BookContentType contentType, int maxID)
	{

		List<BookContentData> readables = new List<BookContentData> ();
		List<BookContentData> unreadables = new List<BookContentData> ();
		foreach (T item in listToSort) {
			unreadables.Add (item as BookContentData);
		}

		// Without a guid, this yields every object referring to any content of this type, in
		// chapter, opener page, then section order.
		List<object> objects = BookData.GetObjectsThatReferToContent (contentType);

		int currentID = 0;

		foreach (object o in objects) {
			if (o is BookCellData) {
				SortContent (GetContentData (contentType, (o as BookCellData).contentGuid), contentType, ref currentID, unreadables, readables);
			} else if (o is BookSectionData) {
				// A section can hold both a text guid and a content guid. For TEXT, the text guid
				// is numbered first.
				if (contentType == BookContentType.TEXT) {
					SortContent (GetContentData (contentType, (o as BookSectionData).textGuid), contentType, ref currentID, unreadables, readables);
				}
				if ((o as BookSectionData).contentType == contentType) {
					SortContent (GetContentData (contentType, (o as BookSectionData).contentGuid), contentType, ref currentID, unreadables, readables);
				}
			} else if (o is BookChapterData) {
				SortContent (GetContentData (contentType, (o as BookChapterData).pictureGuid), contentType, ref currentID, unreadables, readables);
			}
		}

		// Each call removes unreadables[0], so leftovers keep their list order.
		while (unreadables.Count > 0) {
			SortContent (unreadables [0], contentType, ref currentID, unreadables, readables);
		}

		listToSort.Clear ();
		foreach (BookContentData data in readables) {
			listToSort.Add ((T)Convert.ChangeType (data, typeof(T)));
		}
	}

	private static void SortContent (BookContentData contentData, BookContentType contentType, ref int currentID, List<BookContentData> unsortedList, List<BookContentData> sortedList)
	{
		// The Contains check makes repeated references count once, so an item keeps the id from
		// its first reference. Null lookups are skipped.
		if (contentData != null && unsortedList.Contains (contentData)) {
			contentData.readableId = currentID++;
			sortedList.Add (contentData);
			unsortedList.Remove (contentData);
		}
	}
}
