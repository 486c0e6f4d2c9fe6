/*
 * Carries display data for one import option: a map's file name, internal name, display name, and
 * its parent map's id and version. Instances come from the parameterless constructor, the
 * five-argument constructor, or deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
  #region ImportOptionsDisplayData

  [DataContract]
  public class ImportOptionsDisplayData
  {
    #region Constructors

    public ImportOptionsDisplayData()
    {
      Initialize();
    }

    /// <summary>
    /// The arguments are positional strings with mapName first and fileName second, so swapping
    /// them still compiles but stores each value in the other member.
    /// </summary>
    public ImportOptionsDisplayData(string mapName, string fileName, string mapDisplayName, string parentMapId, double parentMapVersion)
    {
      this.FileName = fileName;
      this.MapName = mapName;
      this.MapDisplayName = mapDisplayName;
      this.ParentMapId = parentMapId;
      this.ParentMapVersion = parentMapVersion;
    }
    #endregion

    #region Serialization Control

    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public string MapName { get; set; }

    [DataMember]
    public string MapDisplayName { get; set; }

    [DataMember]
    public string ParentMapId { get; set; }

    [DataMember]
    public double ParentMapVersion { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // Initialize sets nothing, so members missing from the stream stay null, or 0 for
      // ParentMapVersion.
      this.Initialize();
    }

    #endregion
  }
  #endregion

}
