/*
 * Holds the advanced workflow rule settings for an activity's resources and converts them to and
 * from a small bit-flag number. The value 1 means use resource settings, 2 means use an exit
 * condition and 4 means use excluded resources. The runtime form adds 8 for sequential activity
 * assignment and 16 for concurrent activity access. Several properties read and write straight
 * through to the shared resourceSettings object rather than storing values of their own. Both the
 * constructor and the deserialization hook call Initialize, so that object and the
 * excluded-resource collection exist before anything reads or sets them.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Variables;

    [DataContract]
    public class AdvancedWorkflowRules
    {
        /// <summary>
        /// Backing object for ResourceSettings and for the wrapper properties that read and write
        /// its fields, so replacing it changes what those wrappers return.
        /// </summary>
        private ResourceSettings resourceSettings;

        private ActivityResourceCollection excludedResources;

        public AdvancedWorkflowRules()
        {
            Initialize();
        }

        #region Members

       
        [DataMember]
        public ActivityResourceCollection ExcludedResources
        {
            get { return excludedResources; }
            set { excludedResources = value; }
        }

        /// <summary>
        /// Stores nothing itself; the value lives in the current ResourceSettings object.
        /// </summary>
        [DataMember]
        public Boolean SequentialActivityAssignment
        {
            get { return resourceSettings.SeqActivityAssignment; }
            set { resourceSettings.SeqActivityAssignment = value; }
        }


        [DataMember]
        public Boolean ConcurrentActivityAccess
        {
            get { return resourceSettings.ConcurActivityAccess; }
            set { resourceSettings.ConcurActivityAccess = value; }

        }


        [DataMember]
        public Boolean ExpandGroupResources
        {
            get { return resourceSettings.ExpandGroups; }
            set { resourceSettings.ExpandGroups = value; }

        }

        /// <summary>
        /// Writes through to NoOfUsableResourcesReq; NoOfResourcesRequiredValue below is a separate
        /// stored value and is not kept in step with it.
        /// </summary>
        [DataMember]
        public Int16 NoOfResourcesRequired
        {
            get { return resourceSettings.NoOfUsableResourcesReq; }
            set
            {
                resourceSettings.NoOfUsableResourcesReq = value;
            }
        }

        [DataMember]
        public Int16 NoOfResourcesRequiredValue { get; set; }

        [DataMember]
        public VariableIdentity NoOfResourcesRequiredVariable { get; set; }

        [DataMember]
        public String ExitCondition { get; set; }

        [DataMember]
        public Boolean NeedsValidated { get; set; }


        [DataMember]
        public Boolean UseAdvanceWorkflowRules { get; set; }

        [DataMember]
        public Boolean UseExitCondition { get; set; }

        [DataMember]
        public Boolean UseExcludedResources { get; set; }

        [DataMember]
        public Boolean UseResourceSettings { get; set; }

        [DataMember]
        public ResourceSettings ResourceSettings
        {
            get { return resourceSettings; }
            set { resourceSettings = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the use adv workflow rules.
        /// </summary>
        /// <param name="advancedWorkflowRules">The advanced workflow rules.</param>
        public void SetUseAdvWorkflowRules(Int16 advancedWorkflowRules)
        {
            // Each set bit only switches its flag on, and clear bits leave flags as they are, so
            // passing 0 changes nothing. For example, 13 (1 + 4 + 8) turns on UseResourceSettings,
            // UseExcludedResources and SequentialActivityAssignment.
            if ((advancedWorkflowRules & 1) == 1)
            {
                UseResourceSettings = true;
            }

            if ((advancedWorkflowRules & 2) == 2)
            {
                UseExitCondition = true;
            }

            if ((advancedWorkflowRules & 4) == 4)
            {
                UseExcludedResources = true;
            }

            // Bits 8 and 16 go through the wrapper properties into ResourceSettings, not into a
            // Use* flag.
            if ((advancedWorkflowRules & 8) == 8)
            {
                SequentialActivityAssignment = true;
            }

            if ((advancedWorkflowRules & 16) == 16)
            {
                ConcurrentActivityAccess = true;
            }
        }

        /// <summary>
        /// Retrieves the use adv workflow rules.
        /// </summary>
        public Int16 RetrieveUseAdvWorkflowRules()
        {
            // Packs only the 1, 2 and 4 bits. With UseResourceSettings and UseExitCondition set,
            // the result is 3.
            Int16 advancedWorkflowRules = 0;
            if (UseResourceSettings)
            {
                advancedWorkflowRules += 1;
            }

            if (UseExitCondition)
            {
                advancedWorkflowRules += 2;
            }

            if (UseExcludedResources)
            {
                advancedWorkflowRules += 4;
            }

            return advancedWorkflowRules;
        }

        /// <summary>
        /// Retrieves the use adv workflow rules.
        /// </summary>
        public Int16 RetrieveRuntimeUseAdvWorkflowRules()
        {
            // The 8 and 16 bits count only while UseResourceSettings is on. For example, with
            // UseResourceSettings, UseExcludedResources and SeqActivityAssignment set, the base
            // value 5 becomes 13, which SetUseAdvWorkflowRules turns back into the same flags.
            Int16 advancedWorkflowRules = RetrieveUseAdvWorkflowRules();
            if (UseResourceSettings && ResourceSettings.SeqActivityAssignment)
            {
                advancedWorkflowRules += 8;
            }

            if (UseResourceSettings && ResourceSettings.ConcurActivityAccess)
            {
                advancedWorkflowRules += 16;
            }

            return advancedWorkflowRules;
        }


        /// <summary>
        /// Gets the use advanced workflow rules.
        /// </summary>
        public Int16 GetUseAdvancedWorkflowRules(ActivityResources resources)
        {
            // Works out the flags from the resources argument rather than from this instance, and
            // never sets 8 or 16.
            ArgumentValidator.ValidateForNotNull("resources", resources);
            Int16 advancedWorkflowRules = 0;
            Boolean useResourceSettings = false;
            Boolean useExcludedResources = false;

            // Use resource settings if any usable resource is a static resource
            // or has a dynamic resource variable.
            if (resources.UsableResources.Count > 0)
            {
                // Stops at the first excluded usable resource, because one is enough to set bit 4.
                foreach (ActivityResource resource in resources.UsableResources)
                {
                    if (resource.Excluded)
                    {
                        useExcludedResources = true;
                        break;
                    }
                }

                foreach (ActivityResource resource in resources.UsableResources)
                {
                    if ((resource.StaticResource != null) || (resource.DynamicResourceVariable != null))
                    {
                        useResourceSettings = true;
                        break;
                    }
                }
            }

            if (useResourceSettings)
            {
                advancedWorkflowRules += 1;
            }

            if (useExcludedResources)
            {
                advancedWorkflowRules += 4;
            }

            // Check whether Exit Condition is required.
            if (resources.AdvanceWorkflowRules != null &&
                !string.IsNullOrEmpty(resources.AdvanceWorkflowRules.ExitCondition))
            {
                // Bit 2 is added only when the nested rules object exists and its ExitCondition is
                // non-empty. An excluded resource plus an exit condition gives 4 + 2 = 6.
                advancedWorkflowRules += 2;
            }

            return advancedWorkflowRules;
        }

        internal String GetNoOfResourcesRequiredVariableName()
        {
            // Returns null when no variable is set, rather than throwing.
            return (NoOfResourcesRequiredVariable != null) ? NoOfResourcesRequiredVariable.Name : null;
        }

        #endregion

        #region Helpers

        private void Initialize()
        {
            resourceSettings = new ResourceSettings();
            excludedResources = new ActivityResourceCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so this recreates resourceSettings
        /// before any members are read in. Without it, the wrapper properties, which may be read in
        /// before the ResourceSettings member, would dereference null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
