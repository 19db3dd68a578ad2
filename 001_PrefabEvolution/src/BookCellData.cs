/*
 * Holds one node of a page's cell layout tree. The node is stored in XML as attributes and nested
 * Cell elements, and also keeps runtime-only links to the built cell, its content, its parents and
 * neighbouring text cells. Most methods recurse depth-first through the children. Init runs
 * top-down: it gives each child its parent links before recursing, and it chains consecutive TEXT
 * cells through the static lastTextCellData, which ResetAllNonDataValues clears. CopyValues and
 * PasteValues send a subtree through XML wrapped in BookCellContainer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


public class BookCellData
{
  [XmlAttribute("h")]
  public bool horizontal = true;
  
  [XmlAttribute("perc")]
  public float percentSize;
  
  [XmlAttribute("refId")]
  public string contentGuid;
  
  [XmlAttribute("content")]
  public BookContentType contentType;
  
  // XML gives a cell without Cell elements a null array; it is kept empty, as a cell pasted from
  // XML is reset before Init runs.
  [XmlElement("Cell")]
  public BookCellData[] children { get { return _children; } set { _children = value ?? new BookCellData[0]; } }
  BookCellData[] _children = new BookCellData[0];
  
  [XmlIgnore]
  public BookCell instance;
  
  [XmlIgnore]
  public BookCellData parentCellData;
  [XmlIgnore]
  public BookPageData parentPageData;
  
  [XmlIgnore]
  public BookContent content;
  
  [XmlIgnore]
  public BookCellData formerTextCellData;
  [XmlIgnore]
  public BookCellData nextTextCellData;
  /// <summary>
  /// Shared by every cell: the TEXT cell Init saw last, so the next TEXT cell with the same guid
  /// can link behind it.
  /// </summary>
  [XmlIgnore]
  public static BookCellData lastTextCellData;
  
  /// <summary>
  /// 1-based number among cells of the same content type, set by CheckCountableContents; it stays 0
  /// until the cell is counted.
  /// </summary>
  [XmlIgnore]
  public int contentIndex = 0;
  
  
  /// <summary>
  /// Children are reset first, then this cell's own instance and content are killed. The XML-backed
  /// fields stay, so the cell can be initialized again.
  /// </summary>
  public void ResetAllNonDataValues()
  {
    foreach(BookCellData cell in children)
    {
      cell.ResetAllNonDataValues();
    }
    
    if(instance != null)
      instance.Kill();
    
    instance = null;
    
    if(content != null)
      content.Kill();
    
    content = null;
    parentPageData = null;
    formerTextCellData = null;
    nextTextCellData = null;
    lastTextCellData = null;
    contentIndex = 0;
  }

  /// <summary>
  /// Collects matches in pre-order, so a parent lands before its children. BookContentType.ALL
  /// matches any type, and a null guid matches any guid.
  /// </summary>
  public void GetObjectsThatReferToContent(List<object> objects, BookContentType type, string guid)
  {
    if(type == contentType || type == BookContentType.ALL)
      if(guid == contentGuid || guid == null)
        objects.Add(this);

    foreach(BookCellData cell in children)
    {
      cell.GetObjectsThatReferToContent(objects, type, guid);
    }
  }

  public string CopyValues()
  {
    BookCellContainer container = new BookCellContainer();
    container.cell = this;
    return XMLSupplier.SerializeObject(container, false);
  }
  
  /// <summary>
  /// A null result leaves the cell unchanged. Otherwise orientation, content type, content
  /// reference and the whole child array are replaced, while percentSize keeps its current value.
  /// </summary>
  public void PasteValues(string containerString)
  {
    BookCellContainer container = XMLSupplier.DeserializeObject<BookCellContainer>(containerString, true);
    
    if(container != null)
    {
      horizontal = container.cell.horizontal;
      contentGuid = container.cell.contentGuid;
      contentType = container.cell.contentType;
      children = container.cell.children;
    }
  }

  /// <summary>
  /// Numbers pictures, 3D scenes and videos separately, by first appearance in depth-first order. A
  /// repeat reuses the earlier number and is not listed: pictures with guids A, B, A get 1, 2, 1,
  /// and only the first two cells are added. Other content types keep their previous contentIndex.
  /// </summary>
  public void CheckCountableContents(List<BookCellData> countableContents, List<string> figureAppearances, List<string> scene3DAppearances, List<string> movieAppearances)
  {
    switch(contentType)
    {
      case BookContentType.PICTURE:
        
        int index = figureAppearances.IndexOf(contentGuid);
        
        if(index == -1)
        {
          figureAppearances.Add(contentGuid);
          countableContents.Add(this);
          contentIndex = figureAppearances.Count;
        }
        else
          contentIndex = index + 1;
        
        break;
      case BookContentType.SCENE3D:
        index = scene3DAppearances.IndexOf(contentGuid);
        
        if(index == -1)
        {
          scene3DAppearances.Add(contentGuid);
          countableContents.Add(this);
          contentIndex = scene3DAppearances.Count;
        }
        else
          contentIndex = index + 1;
        
        break;
      case BookContentType.VIDEO:
        index = movieAppearances.IndexOf(contentGuid);
        
        if(index == -1)
        {
          movieAppearances.Add(contentGuid);
          countableContents.Add(this);
          contentIndex = movieAppearances.Count;
        }
        else
          contentIndex = index + 1;
        
        break;
    }
    
    
    foreach(BookCellData cell in children)
    {
      cell.CheckCountableContents(countableContents, figureAppearances, scene3DAppearances, movieAppearances);
    }
  }
  
  public BookContentScene3D GetScene3DContent()
  {
    if(content != null && content is BookContentScene3D)
      return content as BookContentScene3D;
    
    for(int i = 0; i < children.Length; i++)
    {
      BookContentScene3D scene = children[i].GetScene3DContent();    
      if(scene != null)
        return scene;
    }
    
    return null;
  }
  
  public void Init()
  {
    // In developer mode a guid of "-1" clears the reference. A value that is not a known guid is
    // looked up as an id of this content type and replaced by that content's guid.
    if(BookControl.developerMode && contentType != BookContentType.NONE)
    {
      if(contentGuid == "-1")
        contentGuid = null;
      else
      {
        BookContentData data = BookData.GetContentByGuid(contentGuid);
        
        if(data == null)
        {
          data = BookData.GetContentById(contentType, contentGuid);
          if(data != null)
            contentGuid = data.guid;
        }
      }
    }
    
    if(contentType == BookContentType.TEXT)
    {
      // Only cells with equal guids chain, yet every TEXT cell becomes the new last one. For guids
      // X, X, Y, X the first two link, while the final X stays unlinked because Y came between.
      if(lastTextCellData != null && lastTextCellData.contentGuid == contentGuid)
      {
        lastTextCellData.nextTextCellData = this;
        formerTextCellData = lastTextCellData;
      }
      
      lastTextCellData = this;
      
      parentPageData.textCells.Add(this);
    }
    
    if(children == null)
      children = new BookCellData[0];
    

    
    
    foreach(BookCellData cell in children)
    {
      // Parent links are set before the child's Init, which needs its page to register text cells.
      cell.parentCellData = this;
      cell.parentPageData = parentPageData;
      cell.Init();
    }
  }
  
  public void LoadTextures()
  {
    if(content != null)
      content.LoadTextures();
    
    foreach(BookCellData cell in children)
    {
      cell.LoadTextures();
    }
  }
  
  public void KillContent()
  {
    if(content != null)
      content.Kill();
    
    
    content = null;
    
    foreach(BookCellData cell in children)
    {
      cell.KillContent();
    }
  }
  
  public void KillInstance()
  {
    foreach(BookCellData cell in children)
    {
      cell.KillInstance();
    }
    
    if(instance != null)
      instance.Kill();
    
    instance = null;
    
  }
  

  
  public void SetBaseDepth(int baseDepth)
  {
    if(content != null)
      content.SetBaseDepth(baseDepth);
    
    foreach(BookCellData cell in children)
    {
      cell.SetBaseDepth(baseDepth);
    }
    
  }
  
  /// <summary>
  /// The cell's own instance updates last, after all content in its subtree.
  /// </summary>
  public void UpdateContent()
  {
    if(content != null)
      content.UpdateContent();
    foreach(BookCellData data in children)
    {
      data.UpdateContent();
    }
    
    if(instance != null)
      instance.UpdateContent();
    
  }
}
