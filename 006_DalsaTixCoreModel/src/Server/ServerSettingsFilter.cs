/*
 * Serializable server-settings filter holding a scan profile check flag and a resource; only the
 * flag is reset, to false, on construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Server
{
  [DataContract]
  public class ServerSettingsFilter
  {
    [DataMember]
    public bool UseScanVrsProfileCheck { get; set; }

    /// <summary>
    /// Not set by Initialize, so it is null until assigned or read from a payload.
    /// </summary>
    [DataMember]
    public ResourceIdentity Resource { get; set; }

    public ServerSettingsFilter()
    {
      Initialize();
    }

    private void Initialize()
    {
      UseScanVrsProfileCheck = false;
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
