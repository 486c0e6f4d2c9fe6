/*
 * Holds the settings of a test activity, including which resources are assigned to it and which
 * have already been consumed. GetNextPerformingResource chooses the performer. Under advanced
 * rules it records each choice in ConsumedUsers, so repeated calls move through the assigned list.
 */
#region Using

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

#endregion

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract]
    public class TestActivitySettings
    {
        #region Constructors

        public TestActivitySettings()
        {
            Initialize();
        }

        #endregion 

        #region Properties

          [DataMember]
        public VariableValueCollection OutputVariables { get; set; }

        [DataMember]
        public ResourceIdentityCollection AssignedResources { get; set; }

        [DataMember]
        public TestActivityExecutionMode ExecutionMode { get; set; }

        [DataMember]
        public double Cost { get; set; }

        [DataMember]
        public Int64 ExpectedDurationInSeconds { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public ProcessIdentityCollection ParentProcesses { get; set; }

        [DataMember]
        public ResourceIdentityCollection ConsumedUsers { get; set; }

        [DataMember]
        public bool CompleteAsSystemIfNeeded { get; set; }
        
        #endregion

        /// <summary>
        /// With advanced rules, returns the first resource in AssignedResources whose Id is not in
        /// ConsumedUsers and adds it there. It returns null once all are consumed or none are
        /// assigned. For assigned A, B, C with A already consumed, successive calls return B, then
        /// C, then null. A resource listed twice is picked only once, because matching is by Id.
        /// Without advanced rules it returns the first assigned resource, needs at least one, and
        /// leaves ConsumedUsers unchanged.
        /// </summary>
        public ResourceIdentity GetNextPerformingResource(Boolean useAdvanceWorkflowRules)
        {
            ResourceIdentity performingResourceIdentity = null;

            if (useAdvanceWorkflowRules)
            {
                foreach (var resource in this.AssignedResources)
                {
                    // find the first resource that has not been consumed
                    var foundResource = this.ConsumedUsers.Exists(res => res.Id == resource.Id);
                    if (!foundResource)
                    {
                        this.ConsumedUsers.Add(resource);
                        performingResourceIdentity = resource;
                        break;
                    }
                }
            }
            else
            {
                // return the first resource
                return this.AssignedResources[0];
            }

            return performingResourceIdentity;
        }

        #region Private Methods

        /// <summary>
        /// ParentProcesses and Description are not set here and start as null; the collections that
        /// GetNextPerformingResource reads start out empty.
        /// </summary>
        private void Initialize()
        {
            OutputVariables = new VariableValueCollection();
            AssignedResources = new ResourceIdentityCollection();
            ConsumedUsers = new ResourceIdentityCollection();
            CompleteAsSystemIfNeeded = false;
        }

        #endregion

    }
}
