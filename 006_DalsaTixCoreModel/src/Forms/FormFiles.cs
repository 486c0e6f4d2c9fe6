/*
 * Groups a form's file list with its FormFilePaths and the touch and multiview flags. Files and
 * FormFilePaths start as empty objects, both on construction and before deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class FormFiles
  {
    public FormFiles()
    {
      Initialize();
    }

    [DataMember]
    public StringCollection Files { get; set; }

    [DataMember]
    public FormFilePaths FormFilePaths { get; set; }

    [DataMember]
    public bool IsTouch { get; set; }

    [DataMember]
    public bool IsMultiview { get; set; }

    private void Initialize()
    {
      this.Files = new StringCollection();
      this.FormFilePaths = new FormFilePaths();
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
