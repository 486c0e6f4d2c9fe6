using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents an JobActivity SDK resource.
    /// </summary>
    [DataContract(Name = "JobActivityInfo3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityInfo3 : JobActivityInfo, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityInfo3" /> class.
        /// </summary>
        public JobActivityInfo3()
        {
        }

        /// <summary>
        /// Gets or sets the advanced workflow.
        /// </summary>
        /// <value>
        /// The advanced workflow.
        /// </value>
        [DataMember(Name = "AdvancedWorkflow", Order = 1, IsRequired = false)]
        public short AdvancedWorkflow
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="JobActivityInfo3" /> is library.
        /// </summary>
        /// <value>
        ///   <c>true</c> if library; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "Library", Order = 2, IsRequired = false)]
        public bool Library
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember(Name = "Status", Order = 3, IsRequired = false)]
        public short Status
        {
            get;
            set;
        }

        /// <summary>
        /// StartTime shares Order 1 with AdvancedWorkflow, so within this type the two are ordered
        /// by name.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 1, IsRequired = false)]
        public Nullable<DateTime> StartTime
        { get; set; }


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

            // StartTime is not set from the core model here and keeps whatever value it already
            // had, null for a new object.
            this.AdvancedWorkflow = coreModelObject.AdvancedWorkflow;
            this.Library = coreModelObject.Library;
            this.Status = coreModelObject.Status;
        }
    }
}
