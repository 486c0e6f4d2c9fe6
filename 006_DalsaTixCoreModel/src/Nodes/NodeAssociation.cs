/*
 * Data contract describing a node's link to an activity: its type, activity name, map name, usage
 * and whether it is a library item.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
  [DataContract]
  public class NodeAssociation
  {
    public NodeAssociation()
    {
      Initialize();
    }

    [DataMember]
    public Enumerations.ActivityType ActivityType { get; set; }

    [DataMember]
    public string ActivityName { get; set; }

    [DataMember]
    public string MapName { get; set; }

    [DataMember]
    public Enumerations.Usage Usage { get; set; }

    [DataMember]
    public bool IsLibraryItem { get; set; }

    private void Initialize()
    {
    }

    /// <summary>
    /// Runs Initialize before members are read, because the data contract serializer does not call
    /// the constructor.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
