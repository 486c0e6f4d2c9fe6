/*
 * Extends JobActivityFilter2 with a node id, a loan resource and a suspend reason, and both
 * conversions build on the base conversion first. ConvertToCoreModel takes the base core filter,
 * adds these members and checks the node id, the priority and the status filter, throwing a user
 * exception on the first failure. These methods carry no new or override modifier, so they hide
 * the base versions, and calls through a JobActivityFilter2 reference still reach the base code.
 * JobActivityQueryFilter calls this ConvertToCoreModel as its base step.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Common.ErrorHandling;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents an JobActivity Filter SDK resource.
    /// </summary>
    [DataContract(Name = "JobActivityFilter3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityFilter3 : JobActivityFilter2
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityFilter3" /> class.
        /// </summary>
        public JobActivityFilter3()
        {
        }

        /// <summary>
        /// The activity node id
        /// </summary>
        [DataMember(Name = "NodeId", Order = 1, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// The resource the activity is loaned to
        /// </summary>
        [DataMember(Name = "LoanResource", Order = 2, IsRequired = false)]
        public ResourceIdentity LoanResource { get; set; }

        /// <summary>
        /// The suspend reason of activity
        /// </summary>
        [DataMember(Name = "SuspendReason", Order = 3, IsRequired = false)]
        public string SuspendReason { get; set; }

        /// <summary>
        /// Converts the SDk Filter object to a Core Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Activities.JobActivityFilter ConvertToCoreModel()
        {
            // Convert
            DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityFilter = base.ConvertToCoreModel();
            // NodeId is copied before the checks because the validation reads it from the core
            // object.
            jobActivityFilter.NodeId = this.NodeId;

            // Only negative node ids are rejected; zero passes.
            if (jobActivityFilter.NodeId < 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFilterNodeId);
            }

            // Priority and UsePrioritySetting come from the base conversion. A negative priority
            // passes only with RemovePriority, so -1 with RemovePriority is accepted and -1 with
            // any other setting throws.
            if (jobActivityFilter.Priority < 0 && jobActivityFilter.UsePrioritySetting != DalsaTix.Core.Model.Enumerations.UsePrioritySetting.RemovePriority)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFilterPriority);
            }

            // The status filter must be a defined enum value; the two extra comparisons admit
            // FilterOutCompleted and All even where Enum.IsDefined alone would reject them.
            if (!Enum.IsDefined(typeof(ActivityStatusFilters), jobActivityFilter.StatusFilter) && jobActivityFilter.StatusFilter != ActivityStatusFilters.FilterOutCompleted && jobActivityFilter.StatusFilter != ActivityStatusFilters.All)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidXmlActivityStatusFilter);
            }

            if (this.LoanResource != null)
            {
                // The loan resource is applied only when the id or the name is non-blank; if both
                // are null or whitespace, UseLoanResource and LoanResource keep whatever the base
                // conversion set.
                if (!string.IsNullOrWhiteSpace(this.LoanResource.Id) || !string.IsNullOrWhiteSpace(this.LoanResource.Name))
                {
                    jobActivityFilter.UseLoanResource = true;
                    jobActivityFilter.LoanResource = this.LoanResource.ConvertToCoreModel();
                }
            }

            jobActivityFilter.SuspendReason = this.SuspendReason;
            return jobActivityFilter;
        }

        /// <summary>
        /// Convert from Core Model object to SDK object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityFilter coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Convert
            base.ConvertFromCoreModel(coreModelObject);
            // When the core object has no loan resource, LoanResource keeps its current value,
            // which is null on a new instance because the constructor does not set it.
            if (coreModelObject.LoanResource != null)
            {
                this.LoanResource = new ResourceIdentity();
                LoanResource.ConvertFromCoreModel(coreModelObject.LoanResource);
            }

            // No range check runs in this direction, so a negative core NodeId is copied as is.
            this.NodeId = coreModelObject.NodeId;
            this.SuspendReason = coreModelObject.SuspendReason;
        }
    }
}
