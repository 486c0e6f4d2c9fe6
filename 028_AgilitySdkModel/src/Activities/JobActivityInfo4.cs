using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents an JobActivity SDK resource.
    /// </summary>
    [DataContract(Name = "JobActivityInfo4", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityInfo4 : JobActivityInfo3, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityInfo4" /> class.
        /// </summary>
        public JobActivityInfo4()
        {
            // Both members start non-null because ConvertFromCoreModel calls into them directly
            // instead of creating new instances.
            this.UsableResources = new ResourceIdentityCollection();
            this.ActivitySlaStatus = new Sdk.Model.Server.SLAStatus();
        }

        /// <summary>
        /// Gets or sets the usable resources.
        /// </summary>
        [DataMember(Name = "UsableResources", Order = 1, IsRequired = false)]
        public ResourceIdentityCollection UsableResources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ActivitySLAStatus.
        /// </summary>
        [DataMember(Name = "ActivitySlaStatus", Order = 2, IsRequired = false)]
        public Sdk.Model.Server.SLAStatus ActivitySlaStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a xml definition to serialize or deserialize <see cref="JobActivityWithSettings"/> additional properties
        /// </summary>
        [DataMember(Name = "SettingsXml", Order = 3, IsRequired = false)]
        public string SettingsXml
        {
            get;
            set;
        }
        #region ICoreModelConvertible<JobActivitySummary>

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivitySummary coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            //Convert
            base.ConvertFromCoreModel(coreModelObject);

            if (coreModelObject.UsableResources != null)
            {
                // A null core list leaves the existing collection in place, empty for a new
                // object; otherwise the core items are loaded into it.
                this.UsableResources.ConvertFromCoreModel(coreModelObject.UsableResources);
            }

            // ActivitySlaStatus is not null-checked, so it must not be set to null before this
            // call; a null core status is passed on to its converter.
            this.ActivitySlaStatus.ConvertFromCoreModel(coreModelObject.ActivitySlaStatus);
        }
        #endregion
    }
}
