/*
 * Serializable collection of DataModelAssociation items; it adds nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Server
{
  #region Using Directives

  using System.Runtime.Serialization;

  #endregion

  [CollectionDataContract]
  public class DataModelAssociationCollection : BaseCollection<DataModelAssociation>
  {
  }
}
