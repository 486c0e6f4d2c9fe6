/*
 * Carries process summary filter settings between the service contract and the core
 * ProcessesSummaryFilter. The enumerations are exposed as plain short values on the contract and
 * are cast in each direction. The category is converted through its own CategoryIdentity
 * conversion whenever it is present.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessesSummaryFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessesSummaryFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessesSummaryFilter>
    {
        #region Public Properties

        /// <summary>
        /// Holds the core AccessType enumeration as a raw number; for example, 2 on the wire
        /// becomes the AccessType member whose value is 2.
        /// </summary>
        [DataMember(Name = "AccessType", Order = 1, IsRequired = false)]
        public short AccessType { get; set; }

        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "UseProcessType", Order = 3, IsRequired = false)]
        public bool UseProcessType { get; set; }

        [DataMember(Name = "ProcessType", Order = 4, IsRequired = false)]
        public short ProcessType { get; set; }

        /// <summary>
        ///   Represents the structure of data added by future versions of the
        ///   contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region ICoreModelConvertible<T> Members
        public DalsaTix.Core.Model.Processes.ProcessesSummaryFilter ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Processes.ProcessesSummaryFilter();
            // The cast performs no range check, so a short with no matching AccessType member is
            // passed on unchanged as an undefined enum value.
            result.AccessType = (DalsaTix.Core.Model.Enumerations.AccessType)this.AccessType;
            // A null category leaves the core Category at its default instead of sending an empty
            // identity.
            if (this.Category != null)
                result.Category = this.Category.ConvertToCoreModel();
            result.UseProcessType = UseProcessType;
            // ProcessType is cast whether or not UseProcessType is set, so both values always
            // reach the core object.
            result.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;

            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessesSummaryFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converting back writes the enum's numeric value into the short field, the reverse of
            // the cast in ConvertToCoreModel.
            this.AccessType = (short)coreModelObject.AccessType;
            // A fresh CategoryIdentity is created, so an existing SDK category is replaced rather
            // than updated in place.
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.UseProcessType = coreModelObject.UseProcessType;
            this.ProcessType = (short)coreModelObject.ProcessType;
        }
        #endregion
    }
}
