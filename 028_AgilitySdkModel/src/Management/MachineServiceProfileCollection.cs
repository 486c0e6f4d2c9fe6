namespace Agility.Sdk.Model.Management
{
    #region Namespaces
    using System.Runtime.Serialization;

    using Core = DalsaTix.Core.Model;
    #endregion
    
    /// <summary>
    /// Represents a collection of MachineServiceProfile instances.
    /// </summary>
    [CollectionDataContract(Name = MachineServiceProfileCollection.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineServiceProfileCollection : BaseCollection<MachineServiceProfile, DalsaTix.Core.Model.Management.MachineServiceProfile>
    {
        #region CollectionDataContract Name.

        /// <summary>
        /// The data contract name.
        /// </summary> 
        private const string DataContractName = "MachineServiceProfileCollection";
        #endregion
    }
}
