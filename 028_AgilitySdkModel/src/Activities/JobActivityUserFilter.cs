using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Filter that selects job activities by resource and status. The status travels as a short and
    /// is cast to the core ActivityStatusFilters enum.
    /// </summary>
    [DataContract(Name = "JobActivityUserFilter",
                 Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityUserFilter : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Activities.JobActivityUserFilter>
    {
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember(Name = "StatusFilter", Order = 2, IsRequired = false)]
        public Int16 StatusFilter { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityUserFilter> Members

        /// <summary>
        /// ResourceIdentity is optional; a filter sent without a resource gets the empty identity the core filter holds by default.
        /// </summary>
        public CoreModel.Activities.JobActivityUserFilter ConvertToCoreModel()
        {
            return new CoreModel.Activities.JobActivityUserFilter()
            {
               ResourceIdentity = this.ResourceIdentity == null ? new CoreModel.Resources.ResourceIdentity() : this.ResourceIdentity.ConvertToCoreModel(),
               StatusFilter = (CoreModel.Enumerations.ActivityStatusFilters)this.StatusFilter

            };
        }

        public void ConvertFromCoreModel(CoreModel.Activities.JobActivityUserFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills ResourceIdentity in place. Deserialization does not run
            // constructors, so after deserialization this property is null unless the resource
            // member was sent; in that case a new instance is created first.
            if (this.ResourceIdentity == null)
            {
                this.ResourceIdentity = new ResourceIdentity();
            }
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            this.StatusFilter = (Int16)coreModelObject.StatusFilter;
        }

        #endregion
    }
}
