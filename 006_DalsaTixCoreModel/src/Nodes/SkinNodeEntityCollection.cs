using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
  #region SkinNodeEntityCollection

  /// <summary>
  /// Collection of SkinNodeEntity objects.
  /// </summary>
  [CollectionDataContract]
  public class SkinNodeEntityCollection : BaseCollection<SkinNodeEntity>
  {
    #region Constructors
    /// <summary>
    /// Constructs an SkinNodeEntity Collection.
    /// </summary>
    public SkinNodeEntityCollection()
    {
    }

    #endregion Constructors
  }

  #endregion SkinNodeEntityCollection
}
