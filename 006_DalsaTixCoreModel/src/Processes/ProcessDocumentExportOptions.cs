/*
 * Gathers the options for a process document export. These are the processes to include, whether
 * resources, group members and categories go with them, the format and path, map data, and
 * site-detail flags. Only ProcessesToExport gets an instance in Initialize. Every other member
 * starts at its type's default.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
  #region ProcessDocumentExportOptions
  [DataContract]
  public class ProcessDocumentExportOptions
  {
    #region Constructors

    public ProcessDocumentExportOptions()
    {
      this.Initialize();
    }
    #endregion

    #region Serialization Control

    [DataMember]
    public ProcessIdentityCollection ProcessesToExport { get; set; }

    [DataMember]
    public bool ExportResources { get; set; }

    [DataMember]
    public bool ExportGroupResourceMembers { get; set; }

    [DataMember]
    public bool ExportCategories { get; set; }

    [DataMember]
    public MapDocumentFormat Format { get; set; }

    /// <summary>
    /// MapData and AssociateData are null until assigned or read from a stream.
    /// </summary>
    [DataMember]
    public ParentMapDocument MapData { get; set; }

    [DataMember]
    public AssociatedMapDocument AssociateData { get; set; }

    [DataMember]
    public string Path { get; set; }

    [DataMember]
    public bool SiteDetailsRequired { get; set; }

    /// <summary>
    /// This attribute only silences a code-analysis spelling rule for this identifier and does not
    /// affect serialization.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
    [DataMember]
    public bool CmisSiteDetailsRequired { get; set; }

    [DataMember]
    public bool PerceptiveSiteDetailsRequired { get; set; }

    [DataMember]
    public DocumentationMode DocumentationMode { get; set; }

    /// <summary>
    /// A single process, separate from the ProcessesToExport collection, and null until assigned.
    /// </summary>
    [DataMember]
    public ProcessIdentity ProcessToDocument { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.ProcessesToExport = new ProcessIdentityCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // This runs before member values are read, so a stream that omits ProcessesToExport still
      // yields an empty collection.
      this.Initialize();
    }

    #endregion
  }
  #endregion
}
