namespace Agility.Sdk.Model.Activities {
    using System;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Represents the identity of a job activity.<br />
    /// Either the node ID or the node name is required.
    /// </summary>
    [DataContract(Name = "JobActivityIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityIdentity> {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityIdentity"/> class.
        /// </summary>
        public JobActivityIdentity() {
            // Both strings start empty rather than null. A new instance still fails conversion
            // with InvalidJobId until JobId is set.
            this.JobId = string.Empty;
            this.ActivityName = string.Empty;
        }
        /// <summary>
        /// Gets or sets the ID of the node to reference.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 1, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the number of embedded process entries this node has.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 2, IsRequired = false)]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the ID of the job to reference.
        /// </summary>
        [DataMember(Name = "JobId", Order = 3, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the name of the activity node.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 4, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Converts this Sdk Model to a corresponding core model.
        /// </summary>
        /// <returns>
        /// Returns the core model.<br />
        /// The Automatic property of the core object will be set to 'false'.
        /// </returns>
        /// <exception cref="FaultException">The fault exception will contain information based on one of the following error codes:<br />
        /// <see cref="T:ErrorCode.ActivityEmbeddedProcessCountIsInvalid"/> - The embedded process count is invalid
        /// <see cref="T:ErrorCode.InvalidJobId"/> - The specified job ID is not in a valid form
        /// <see cref="T:ErrorCode.NodeNameOrIdIsRequired"/> - A valid node ID or node name is required.
        /// </exception>
        public DalsaTix.Core.Model.Activities.JobActivityIdentity ConvertToCoreModel() {
            // This is the checked path: it requires a node ID or a node name in addition to the
            // job ID and embedded count checks.
            return this.internalConvertToCoreModel(true);
        }

        /// <summary>
        /// Converts this to a job activity identity core model.
        /// </summary>
        /// <returns>Returns the converted JobActivityIdentity.</returns>
        public DalsaTix.Core.Model.Activities.JobActivityIdentity ConvertToJobActivityIdentityCoreModel() {
            // The node ID or name check is skipped, so NodeId 0 with an empty name is accepted.
            // JobId and EmbeddedProcessCount are still checked.
            return this.internalConvertToCoreModel(false);
        }

        /// <summary>
        /// Internal the convert to core model.
        /// </summary>
        /// <param name="validateNodeId">If set to <c>true</c> [validate node id].</param>
        /// <returns>Returns a converted JobActivityIdentity</returns>
        private DalsaTix.Core.Model.Activities.JobActivityIdentity internalConvertToCoreModel(bool validateNodeId) {
            var result = new DalsaTix.Core.Model.Activities.JobActivityIdentity();

            // Checks run in a fixed order: job ID, then node, then embedded count. When several
            // inputs are wrong, the first failing check decides the error code.
            if (string.IsNullOrEmpty(this.JobId)) {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobId, null);
            }

            result.JobId = this.JobId;

            // A positive NodeId or a non-empty name is enough. NodeId 0 with "" throws, NodeId 0
            // with "Review" passes, and NodeId 3 with "" passes.
            if (validateNodeId && this.NodeId < 1 && string.IsNullOrEmpty(this.ActivityName)) {
                throw ExceptionHandler.CreateUserException(ErrorCode.NodeNameOrIdIsRequired, null);
            }

            result.NodeId = this.NodeId;

            // Zero is allowed and only negative counts are rejected.
            if (this.EmbeddedProcessCount < 0) {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityEmbeddedProcessCountIsInvalid, null);
            }

            result.EmbeddedProcessCount = this.EmbeddedProcessCount;

            result.NodeName = this.ActivityName;
            result.Automatic = false; // NOTE: we are simulating a user driven request by returning the activity identity Automatic=false so core uses getActivity, not getActivityAndLockJob

            return result;
        }

        /// <summary>
        /// Converts core model back into the SDK model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">The coreModelObject parameter cannot be null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityIdentity coreModelObject) {
            // All four values are overwritten, and ActivityName takes the core NodeName.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.JobId = coreModelObject.JobId;
            this.NodeId = coreModelObject.NodeId;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.ActivityName = coreModelObject.NodeName;
        }
    }
}
