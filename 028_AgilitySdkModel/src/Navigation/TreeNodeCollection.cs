namespace Agility.Sdk.Model.Navigation
{
    #region Namespaces
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model;
    #endregion

    /// <summary>
    /// Type safe collection of TreeNode.
    /// </summary>
    [CollectionDataContract(Name = TreeNodeCollection.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TreeNodeCollection : BaseCollection<TreeNode, DalsaTix.Core.Model.Navigation.treenode>
    {
        #region CollectionDataContract Name.

        /// <summary>
        /// The DataContractName of the TreeNodeCollection class.
        /// </summary>
        private const string DataContractName = "TreeNodeCollection";
        #endregion
    }
}
