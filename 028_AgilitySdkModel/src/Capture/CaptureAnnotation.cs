using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  ///<summary>
  /// Represents a capture annotation
  ///</summary>
  [DataContract(Name="CaptureAnnotation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureAnnotation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureAnnotation>
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the<see cref="CaptureAnnotation"/> class.
    /// </summary>
    public CaptureAnnotation()
    {
    }
    #endregion

    #region Public Properties
    /// <summary> Gets or sets the annotation author. </summary>
    /// <value> The author of a capture annotation </value>
    [DataMember(Name = "Author", Order = 1, IsRequired = false)]
    public String Author { get; set; }

    /// <summary> Gets or sets the annotation text. </summary>
    /// <value> The capture annotation text value. </value>
    [DataMember(Name = "Text", Order = 2, IsRequired = false)]
    public String Text { get; set; }

    /// <summary> Gets or sets the annotation timestamp. </summary>
    /// <value> The capture annotation timestamp. </value>
    [DataMember(Name = "Timestamp", Order = 3, IsRequired = false)]
    public DateTime? Timestamp { get; set; }

    /// <summary> Gets or sets the annotation left. </summary>
    /// <value> The annotation left value. </value>
    [DataMember(Name = "Left", Order = 4, IsRequired = false)]
    public int Left { get; set; }

    /// <summary> Gets or sets the annotation top. </summary>
    /// <value> The annotation top value. </value>
    [DataMember(Name = "Top", Order = 5, IsRequired = false)]
    public int Top { get; set; }

    /// <summary> Gets or sets the annotation PageIndex. </summary>
    /// <value> The annotation PageIndex value. </value>
    [DataMember(Name = "PageIndex", Order = 6, IsRequired = false)]
    public int PageIndex { get; set; }

    #endregion

    #region IExtensibleDataObject Members
    /// <summary>
    /// Gets or sets the data that was added via the serialization.
    /// </summary>
    /// <value> The extension data. </value>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region ICoreModelConvertible Members
    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureAnnotation ConvertToCoreModel()
    {
      // A null Timestamp means no time was recorded and stays null in both directions rather than
      // becoming a default date. Left, Top and PageIndex are plain ints that read 0 when absent
      // from a message, which is the same as page 0 at the origin.
      return new DalsaTix.Core.Model.Capture.CaptureAnnotation()
      {
        Author = this.Author,
        Text = this.Text,
        Timestamp = this.Timestamp,
        Left = this.Left,
        Top = this.Top,
        PageIndex = this.PageIndex
      };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureAnnotation coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // Every field is overwritten without range checks, so negative positions or page indexes are
      // copied as they are.
      this.Author = coreModelObject.Author;
      this.Text = coreModelObject.Text;
      this.Timestamp = coreModelObject.Timestamp;
      this.Left = coreModelObject.Left;
      this.Top = coreModelObject.Top;
      this.PageIndex = coreModelObject.PageIndex;
    }
    #endregion
  }
}
