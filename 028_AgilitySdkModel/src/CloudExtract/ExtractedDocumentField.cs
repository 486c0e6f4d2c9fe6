/*
 * Data contracts for fields extracted from a document: each ExtractedDocumentField holds a value
 * with its confidence, a page box (Left, Top, Width, Height, PageIndex), a list of integers named
 * Words, an error description, and optional nested lists of ExtractedDocumentFieldAlternative and
 * ExtractedTableCell entries. The types have no methods or conversion code, so they only carry
 * data over the wire.
 */
using DalsaTix.Core.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  [DataContract(
    Name = "ExtractedDocumentField",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ExtractedDocumentField
  {
    /// <summary>
    /// With no Name or Order set, each wire name is the property name and DataContractSerializer
    /// writes these members in alphabetical order, so renaming a property changes the contract.
    /// </summary>
    [DataMember]
    public string Id { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Value { get; set; }
    [DataMember]
    public double Confidence { get; set; }
    [DataMember]
    public bool ExtractionConfident { get; set; }
    [DataMember]
    public int Left { get; set; }
    [DataMember]
    public int Top { get; set; }
    [DataMember]
    public int Width { get; set; }
    [DataMember]
    public int Height { get; set; }
    [DataMember]
    public int PageIndex { get; set; }
    /// <summary>
    /// Words, Alternatives and ExtractedTableCells have no initializer, so they are null on a new
    /// instance and after deserializing input that omits them; check before iterating.
    /// </summary>
    [DataMember]
    public List<int> Words { get; set; }
    [DataMember]
    public List<ExtractedDocumentFieldAlternative> Alternatives { get; set; }
    [DataMember]
    public List<ExtractedTableCell> ExtractedTableCells { get; set; }
    [DataMember]
    public string ErrorDescription { get; set; }
  }

  [DataContract(
    Name = "ExtractedDocumentFieldAlternative",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ExtractedDocumentFieldAlternative
  {
    [DataMember]
    public string Value { get; set; }
    [DataMember]
    public double Confidence { get; set; }
    [DataMember]
    public int Left { get; set; }
    [DataMember]
    public int Top { get; set; }
    [DataMember]
    public int Width { get; set; }
    [DataMember]
    public int Height { get; set; }
    [DataMember]
    public int PageIndex { get; set; }
    [DataMember]
    public List<int> Words { get; set; }
    [DataMember]
    public string ErrorDescription { get; set; }
  }

  /// <summary>
  /// Declares no members; all list behaviour comes from DalsaTix.Core.Model.BaseCollection, while
  /// the attribute gives the collection its own wire name.
  /// </summary>
  [CollectionDataContract(
    Name = "ExtractedDocumentFieldCollection",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ExtractedDocumentFieldCollection
    : DalsaTix.Core.Model.BaseCollection<ExtractedDocumentField>
  {
    
  }

  [DataContract(
    Name = "ExtractedTableCell",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ExtractedTableCell
  {
    [DataMember]
    public string ColumnId { get; set; }
    [DataMember]
    public string ColumnName { get; set; }
    [DataMember]
    public int Column { get; set; }
    [DataMember]
    public int Row { get; set; }
    [DataMember]
    public string Value { get; set; }
    [DataMember]
    public bool ExtractionConfident { get; set; }
    [DataMember]
    public int Left { get; set; }
    [DataMember]
    public int Top { get; set; }
    [DataMember]
    public int Width { get; set; }
    [DataMember]
    public int Height { get; set; }
    [DataMember]
    public int PageIndex { get; set; }
    [DataMember]
    public List<int> Words { get; set; }
    [DataMember]
    public string ErrorDescription { get; set; }
  }
}
