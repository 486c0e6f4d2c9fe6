/*
 * A serializable record of a form's script and navigation paths, its name, toolbar flag and
 * capture layout settings. Only TouchNavigations gets a default, an empty collection, both on
 * construction and before deserialization. The string and layout members stay null and the flags
 * false until assigned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class FormFilePaths
  {
    public FormFilePaths()
    {
      Initialize();
    }

    [DataMember]
    public string FormJS { get; set; }

    [DataMember]
    public string FormMainJS { get; set; }

    [DataMember]
    public string HeaderForm { get; set; }

    [DataMember]
    public string HorizontalNavigation { get; set; }

    [DataMember]
    public string VerticalNavigation { get; set; }

    [DataMember]
    public StringCollection TouchNavigations { get; set; }

    [DataMember]
    public bool ToolBarsEnabled { get; set; }

    [DataMember]
    public string FormName { get; set; }

    [DataMember]
    public CaptureControlLayout CaptureControlLayout { get; set; }

    [DataMember]
    public bool LockedLayout { get; set; }

    private void Initialize()
    {
      this.TouchNavigations = new StringCollection();
    }

    /// <summary>
    /// Constructors are not run by DataContractSerializer, so this keeps TouchNavigations non-null
    /// when the stored data lacks it.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
