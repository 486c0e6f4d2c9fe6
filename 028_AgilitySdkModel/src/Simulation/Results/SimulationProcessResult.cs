#pragma warning disable 1591

namespace Agility.Sdk.Model.Simulation.Results
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Interfaces.CoreModelConversion;
    using Processes;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    ///   Represents the identity of the SimulationProcessResult. This contains data that identifies an instance of this
    ///   class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcessResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationProcessResult>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="SimulationProcessResult" /> class.
        /// </summary>
        public SimulationProcessResult()
        {
            // The identities are created in the constructor because ConvertToCoreModel
            // dereferences both without a null check. Setting either property to null later makes
            // that method throw a NullReferenceException.
            this.Identity = new ProcessIdentity();
            this.SimulationIdentity = new SimulationIdentity();
        }

        /// <summary>
        ///   Gets or sets the SimulationProcessResult's Identity.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Identity", Order = 1)]
        public ProcessIdentity Identity { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's JobsExpectedToCreate.
        /// </summary>
        [DataMember(IsRequired = true, Name = "JobsExpectedToCreate", Order = 1)]
        public int JobsExpectedToCreate { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's TotalJobsCreated.
        /// </summary>
        [DataMember(IsRequired = true, Name = "TotalJobsCreated", Order = 1)]
        public int TotalJobsCreated { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's JobsExpectedToComplete.
        /// </summary>
        [DataMember(IsRequired = true, Name = "JobsExpectedToComplete", Order = 1)]
        public int JobsExpectedToComplete { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's TotalJobsCompleted.
        /// </summary>
        [DataMember(IsRequired = true, Name = "TotalJobsCompleted", Order = 1)]
        public int TotalJobsCompleted { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's JobExpectedCost.
        /// </summary>
        [DataMember(IsRequired = true, Name = "JobExpectedCost", Order = 1)]
        public double JobExpectedCost { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's AverageCostOfCompletedJobs.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AverageCostOfCompletedJobs", Order = 1)]
        public double AverageCostOfCompletedJobs { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's JobExpectedDurationInMinutes.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(IsRequired = true, Name = "JobExpectedDurationInMinutes", Order = 1)]
        public int JobExpectedDurationInMinutes { get; set; }

        /// <summary>
        ///   Gets or sets the SimulationProcessResult's AverageJobDurationInMinutes.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AverageJobDurationInMinutes", Order = 1)]
        public int AverageJobDurationInMinutes { get; set; }

        /// <summary>
        ///   Gets or sets SimulationProcessResult's TotalExceptionsCreated.
        /// </summary>
        [DataMember(IsRequired = true, Name = "TotalExceptionsCreated", Order = 1)]
        public int TotalExceptionsCreated { get; set; }

        /// <summary>
        ///   Gets or sets the report's SimulationIdentity.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SimulationIdentity", Order = 2)]
        public SimulationIdentity SimulationIdentity { get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the <seealso cref="ExtensionDataObject"/> that stores any extra information supplied by data contract extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        ///   Converts the Sdk model to core model.
        /// </summary>
        /// <returns> Returns core model SimulationProcessResult.</returns>
        public DalsaTix.Core.Model.Simulation.Results.SimulationProcessResult ConvertToCoreModel()
        {
            // Copies every measure one to one. Minutes are renamed to the core "...InMins" fields
            // and are not rescaled. For example, an AverageJobDurationInMinutes of 90 becomes an
            // AverageJobDurationInMins of 90.
            return new DalsaTix.Core.Model.Simulation.Results.SimulationProcessResult
            {
               Identity = Identity.ConvertToCoreModel(),
               SimulationIdentity = this.SimulationIdentity.ConvertToCoreModel(),
               AverageCostOfCompletedJobs = this.AverageCostOfCompletedJobs,
               AverageJobDurationInMins = this.AverageJobDurationInMinutes,
               JobExpectedCost = this.JobExpectedCost,
               JobExpectedDurationInMins = this.JobExpectedDurationInMinutes,
               JobsExpectedToComplete = this.JobsExpectedToComplete,
               JobsExpectedToCreate = this.JobsExpectedToCreate,
               TotalExceptionsCreated = this.TotalExceptionsCreated,
               TotalJobsCompleted = this.TotalJobsCompleted,
               TotalJobsCreated = this.TotalJobsCreated
            };
        }

        /// <summary>
        ///   Converts the core model to Sdk object.
        /// </summary>
        /// <param name="coreModelObject"> The core model SimulationProcessResult. </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationProcessResult coreModelObject)
        {
            // Throws on a null argument before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The identities are filled in place and skipped when the core value is null, so the
            // instances from the constructor stay valid for ConvertToCoreModel.
            if (coreModelObject.Identity != null)
            {
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.SimulationIdentity != null)
            {
                this.SimulationIdentity.ConvertFromCoreModel(coreModelObject.SimulationIdentity);
            }

            // All counts, costs and durations are overwritten as they are, including zero values.
            this.JobsExpectedToCreate = coreModelObject.JobsExpectedToCreate;
            this.TotalJobsCreated = coreModelObject.TotalJobsCreated;
            this.JobsExpectedToComplete = coreModelObject.JobsExpectedToComplete;
            this.TotalJobsCompleted = coreModelObject.TotalJobsCompleted;
            this.JobExpectedCost = coreModelObject.JobExpectedCost;
            this.AverageCostOfCompletedJobs = coreModelObject.AverageCostOfCompletedJobs;
            this.JobExpectedDurationInMinutes = coreModelObject.JobExpectedDurationInMins;
            this.AverageJobDurationInMinutes = coreModelObject.AverageJobDurationInMins;
            this.TotalExceptionsCreated = coreModelObject.TotalExceptionsCreated;
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationProcessResult.
    /// </summary>
    [CollectionDataContract(Name = "SimulationProcessResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcessResultCollection : BaseCollection<SimulationProcessResult, DalsaTix.Core.Model.Simulation.Results.SimulationProcessResult>
    {
    }
}
#pragma warning restore 1591
