namespace Agility.Sdk.Model.Management
{
    #region Namespaces
    using System.Runtime.Serialization;

    using Core = DalsaTix.Core.Model;
    #endregion
    
    /// <summary>
    /// Represents a collection of MachineServiceProfile instances.
    /// </summary>
    [CollectionDataContract(Name = MachineServiceProfileCollection.DataContractName, Namespace = Constants.CoreModelNamespace)]
    public class MachineServiceProfileCollection : BaseCollection<MachineServiceProfile, Core.Management.MachineServiceProfile>
    {
        #region CollectionDataContract Name.

        /// <summary>
        /// The data contract name.
        /// </summary> 
        private const string DataContractName = "MachineServiceProfileCollection";
        #endregion
    }
}
