/*
 * Pairs a decision table with a maintenance access permission, which is a short on the wire and a
 * PermissionType enum in the core model. ConvertToCoreModel builds a fresh core object and
 * converts the nested table into it. ConvertFromCoreModel updates the DecisionTable instance the
 * constructor created and casts the permission back.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    [DataContract(Name = "DecisionTableWithData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionTableWithData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DecisionTableWithData>
    {
        public DecisionTableWithData()
        {
            this.DecisionTable = new DecisionTable();
        }

        [DataMember(Name = "DecisionTable", Order = 0, IsRequired = false)]
        public DecisionTable DecisionTable { get; set; }

        [DataMember(Name = "MaintenanceAccessPermission", Order = 1, IsRequired = false)]
        public short MaintenanceAccessPermission { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        public DalsaTix.Core.Model.BusinessRules.DecisionTableWithData ConvertToCoreModel()
        {
            var ret = new DalsaTix.Core.Model.BusinessRules.DecisionTableWithData();

            // A null DecisionTable leaves whatever table the new core object already carries,
            // instead of assigning null.
            ret.DecisionTable = this.DecisionTable == null ? ret.DecisionTable : this.DecisionTable.ConvertToCoreModel();
            // The short is cast directly, so a number with no named PermissionType member still
            // passes through unchanged. ConvertFromCoreModel casts back the same way.
            ret.MaintenanceAccessPermission = (DalsaTix.Core.Model.Enumerations.PermissionType)this.MaintenanceAccessPermission;

            return ret;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DecisionTableWithData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Writes into the existing DecisionTable rather than creating one, so this depends on
            // that property still being non-null.
            this.DecisionTable.ConvertFromCoreModel(coreModelObject.DecisionTable);
            this.MaintenanceAccessPermission = (short)coreModelObject.MaintenanceAccessPermission;
        }

        #endregion Interface Implementation
    }
}
