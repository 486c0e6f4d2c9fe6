namespace DalsaTix.Core.Model.Capture.ManageConfigurableKeys
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the HotKeyMappingCollection
  /// </summary>
  [CollectionDataContract]
  public class HotKeyMappingCollection : BaseCollection<HotKeyMapping>
  {
  }
}
