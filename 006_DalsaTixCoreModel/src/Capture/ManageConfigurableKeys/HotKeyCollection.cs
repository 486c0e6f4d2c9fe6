namespace DalsaTix.Core.Model.Capture.ManageConfigurableKeys
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class represents the HotKeyCollection
  /// </summary>
  [CollectionDataContract]
  public class HotKeyCollection : BaseCollection<HotKey>
  {
  }
}
