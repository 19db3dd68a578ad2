/*
 * Wraps one cell so it serializes under a single Cell element.
 */
using System.Xml.Serialization;


public class BookCellContainer
{
  [XmlElement("Cell")]
  public BookCellData cell;
}
