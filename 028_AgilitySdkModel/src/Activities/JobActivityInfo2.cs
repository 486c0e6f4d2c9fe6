using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Activities;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents an JobActivity SDK resource.
    /// </summary>
    [DataContract(Name = "JobActivityInfo2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityInfo2 : JobActivityInfo, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityInfo2" /> class.
        /// </summary>
        public JobActivityInfo2()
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
        /// Gets or sets a value indicating whether this <see cref="JobActivityInfo2" /> is library.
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
        /// StartTime is kept as a string here and copied verbatim from the core model, unlike the
        /// nullable DateTime in JobActivityInfo3.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 4, IsRequired = false)]
        public string StartTime
        {
            get;
            set;
        }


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

            // These values are copied as they are, with no check on their range.
            this.AdvancedWorkflow = coreModelObject.AdvancedWorkflow;
            this.Library = coreModelObject.Library;
            this.Status = coreModelObject.Status;
            this.StartTime = coreModelObject.StartTime;
        }
    }
}
