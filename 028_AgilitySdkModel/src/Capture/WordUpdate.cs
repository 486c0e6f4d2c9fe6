/*
 * Carries a word edit: a line index, an index within that line, and text. The two conversions copy
 * these three values both ways with no range or null checks, so a negative index or null text
 * passes through unchanged. When a message omits a member, the indices default to 0 and Text to
 * null.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Name = "WordUpdate", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class WordUpdate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.WordUpdate>
  {
    #region ICoreModelConvertible<WordUpdate> Members

    /// <summary>
    /// Returns a new core object built from the current values; this instance is not linked to it
    /// afterwards.
    /// </summary>
    public DalsaTix.Core.Model.Capture.WordUpdate ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.WordUpdate
      {
        LineIndex = this.LineIndex,
        IndexInTextLine = this.IndexInTextLine,
        Text = this.Text
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.WordUpdate coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.LineIndex = coreModelObject.LineIndex;
      this.IndexInTextLine = coreModelObject.IndexInTextLine;
      this.Text = coreModelObject.Text;
    }

    #endregion

    public WordUpdate()
    {
    }

    [DataMember(Name = "LineIndex", Order = 1, IsRequired = false)]
    public int LineIndex { get; set; }

    [DataMember(Name = "IndexInTextLine", Order = 2, IsRequired = false)]
    public int IndexInTextLine { get; set; }

    [DataMember(Name = "Text", Order = 3, IsRequired = false)]
    public string Text { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  }
}
