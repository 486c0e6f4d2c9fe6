#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using SkillLevel = DalsaTix.Core.Model.Server.SkillLevel;


#endregion

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// Represent the Resources for Automatic Allocation of Work
    /// </summary>
    [CollectionDataContract]
    public class AutoAllocationResourceCollection : BaseCollection<AutoAllocationResource>
    {
        #region Constructors

        /// <summary>
        /// Init a new instance of the <see cref="AutoAllocationResourceCollection"/> class.
        /// </summary>
        public AutoAllocationResourceCollection()
        {
            // Only the parameterless constructor runs Initialize; the SkillUsage overload skips
            // it, and deserialization calls it through OnDeserializing instead.
            this.Initialize();
        }

        /// <summary>
        /// Init a new instance of the <see cref="AutoAllocationResourceCollection"/> class.
        /// </summary>
        /// <param name="resourceSkillUsage">enum specifying which skill usage to consider</param>
        public AutoAllocationResourceCollection(SkillUsage resourceSkillUsage)
        {
            this.ResourceSkillUsage = resourceSkillUsage;
        }
        #endregion

        #region Properties

        /// <summary>
        ///  Gets or sets skill usage to consider
        /// </summary>
        public SkillUsage ResourceSkillUsage { get; set; }

        /// <summary>
        /// Gets the total available duration - the total 'free' hours for all the resources
        /// </summary>
        /// 
        /// <returns>
        ///  timespan representing the total available duration
        /// </returns>
        public TimeSpan GetTotalAvailableDuration
        {
            get
            {
                TimeSpan totalAvailableDuration = new TimeSpan();

                foreach (AutoAllocationResource autoAllocationResource in this)
                {
                    // Summed with no cap; an empty collection gives TimeSpan.Zero.
                    totalAvailableDuration = totalAvailableDuration + autoAllocationResource.AvailableDuration;
                }

                return totalAvailableDuration;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Create the collection from data
        /// </summary>
        /// <param name="autoAllocationDetailsCollection">the data</param>
        public void CreateFromData(AutoAllocationDetailsCollection autoAllocationDetailsCollection)
        {
            #region paramater checking
            ArgumentValidator.ValidateForNotNull("AutoAllocationDetailsCollection", autoAllocationDetailsCollection);
            #endregion

            foreach (AutoAllocationDetails autoAllocationDetails in autoAllocationDetailsCollection)
            {
                AutoAllocationResource autoAllocationResource = new AutoAllocationResource();
                autoAllocationResource.ResourceIdentity.Id = autoAllocationDetails.Identity.Id;
                autoAllocationResource.ResourceIdentity.Name = autoAllocationDetails.Identity.Name;
                // Skill and security levels are narrowed to Int16, so source values outside
                // -32768..32767 wrap silently.
                autoAllocationResource.MaxServerSkillLevel = (Int16)autoAllocationDetails.SkillLevelMax;
                autoAllocationResource.MinServerSkillLevel = (Int16)autoAllocationDetails.SkillLevelMin;
                autoAllocationResource.SecurityLevel = (Int16)autoAllocationDetails.SecurityLevel;
                // Minutes become a TimeSpan, so 90 gives 1 hour 30 minutes.
                autoAllocationResource.AvailableDuration = TimeSpan.FromMinutes(autoAllocationDetails.TotalDurationInMinutes);
                autoAllocationResource.EmailId = autoAllocationDetails.EmailAddress;
                this.Add(autoAllocationResource);
            }
        }

        /// <summary>
        /// Find an available resource that is able to perform an activity
        /// </summary>
        /// <param name="activityProcess">the activity to search for resources that can handle it</param>
        /// <param name="activitySkillLevel">the skill level needed to handle the activity</param>
        /// <param name="activitySecurityLevel">the security level needed to handle the activity</param>
        /// <param name="expectedDurationInSeconds">the expected duration in seconds</param>
        /// <param name="nodeId">the nodeId for the activity</param>
        /// <param name="version">the version of the process</param>
        /// <param name="useDesignTimeResource">if true means we only consider resource design time resources.</param>
        /// <param name="useLync">if true means we search by status message if null</param>
        /// <param name="wcfUrl">Lync url</param>
        /// <returns>Resource Identity</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "Warning was suppressed for consistency with existing")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ResourceIdentity FindAvailableResourceForActivity(
            ProcessIdentity activityProcess,
            Int16 activitySkillLevel,
            Int16 activitySecurityLevel,
            int expectedDurationInSeconds,
            Int16 nodeId,
            double version,
            bool useDesignTimeResource,
            bool useLync,
            string wcfUrl)
        {
            // SkillLevelInUse must be set before the loop, since the ProcessLevel check below
            // reads it.
            PopulateSkillLevelsToUseForResources(activityProcess);
            // The collection is reordered by skill level in use, highest first, before the loop.
            this.SortBySkillLevelDescending();

            ResourceIdentity resourceIdentity = null;
            // Seconds past 59 roll over, so 5400 becomes 1 hour 30 minutes.
            TimeSpan expectedDuration = new TimeSpan(0, 0, 0, expectedDurationInSeconds);

            // The loop never breaks, so a later resource that passes every check overwrites an
            // earlier match and the last qualifying resource is returned.
            foreach (AutoAllocationResource loopResource in this)
            {
                if ((expectedDuration <= loopResource.AvailableDuration))
                {
                    bool resourceOk = true;

                    // check for skill.  For design time don't check.  
                    if (ResourceSkillUsage.Equals(SkillUsage.ProcessLevel))
                    {
                        // Under ProcessLevel a resource passes only when its process skill is
                        // between 1 and the activity level; zero means no skill for this process.
                        if (loopResource.SkillLevelInUse > activitySkillLevel)
                        {
                            resourceOk = false;
                        }
                        else if (loopResource.SkillLevelInUse == 0)
                        {
                            resourceOk = false;
                        }
                    }
                    else if (ResourceSkillUsage.Equals(SkillUsage.ServerLevel))
                    {
                        // Under ServerLevel both checks together pass only when max is at most the
                        // activity level and min at least it, which holds only when min and max
                        // are ordered so.
                        if (loopResource.MaxServerSkillLevel > activitySkillLevel)
                        {
                            resourceOk = false;
                        }
                        else if (loopResource.MinServerSkillLevel < activitySkillLevel)
                        {
                            resourceOk = false;
                        }
                    }

                    if (resourceOk)
                    {
                        // A resource qualifies only if its security level is at or below the
                        // activity's level.
                        if (loopResource.SecurityLevel <= activitySecurityLevel)
                        {
                            ResourceIdentity candidateIdentity = loopResource.ResourceIdentity;

                            if (useDesignTimeResource)
                            {
                                // With design-time assignment on, the repository is queried once
                                // per qualifying resource, and a resource not assigned to this
                                // process version and node is dropped.
                                if (!IsResourceAssignedToActivity(activityProcess, version, nodeId, candidateIdentity))
                                {
                                    // no match then null
                                    candidateIdentity = null;
                                }
                            }

                            if (candidateIdentity != null)
                            {
                                resourceIdentity = candidateIdentity;
                            }
                        }
                    }

                    // When this branch runs, lyncStatusGood stays false on every path, so the
                    // result is left null.
                    if (useLync && resourceIdentity == null)
                    {
                        bool lyncStatusGood = false;
                        if (!string.IsNullOrEmpty(wcfUrl) && !string.IsNullOrEmpty(loopResource.EmailId))
                        {
                            lyncStatusGood = false;
                        }

                        if (!lyncStatusGood)
                        {
                            resourceIdentity = null;
                        }
                    }
                }
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Reduces the available duration for the specified resource not less than zero and no more than max duration.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity</param>
        /// <param name="expectedDurationInSecondsToSubtract">Expected duration in seconds.</param>
        public void SubtractResourceAvailabilityDuration(ResourceIdentity resourceIdentity, int expectedDurationInSecondsToSubtract)
        {
            // Get the resource available times object
            AutoAllocationResource resource = this.Find(resourceIdentity);

            if (resource != null)
            {
                // Seconds past 59 roll over into minutes and hours, so 5400 becomes 1 hour 30
                // minutes.
                TimeSpan subtractDuration = new TimeSpan(0, 0, 0, expectedDurationInSecondsToSubtract);
                // A resource not in the collection is ignored without error.
                resource.SubtractFromAvailableDuration(subtractDuration);
            }
        }

        /// <summary>
        /// Finds a resource using a resource id
        /// </summary>
        /// <param name="resourceIdentity">resourceidentity</param>
        /// <returns>returns an AutoAllocationResource object matching resource id</returns>
        public AutoAllocationResource Find(ResourceIdentity resourceIdentity)
        {
            // Matching uses ==, which for ResourceIdentity is reference equality unless that type
            // overloads the operator, so an equal but distinct identity may not be found.
            return this.FirstOrDefault(s => s.ResourceIdentity == resourceIdentity);
        }

        #endregion

        #region private methods
        private bool IsResourceAssignedToActivity(ProcessIdentity processIdentity, double version, Int16 nodeId, ResourceIdentity resourceIdentity)
        {
            bool isAssigned = false;

            // A match needs only the same Id; names are not compared.
            if (RepositoryFactory.CreateResourceRepository().GetUsableResourcesAssignedToActivity(processIdentity.Id, version, nodeId).FindIndex(resourceFound => resourceFound.Identity.Id == resourceIdentity.Id) >= 0)
            {
                isAssigned = true;
            }

            return isAssigned;
        }

        private void PopulateSkillLevelsToUseForResources(ProcessIdentity activityProcess)
        {
            foreach (AutoAllocationResource loopResource in this)
            {
                if (this.ResourceSkillUsage.Equals(SkillUsage.ProcessLevel))
                {
                    ProcessLevelSkill locatedSkill = null;

                    // get the skill level for the activity process
                    locatedSkill = loopResource.ProcessLevelSkills.Find(activityProcess);
                    if (locatedSkill != null)
                    {
                        loopResource.SkillLevelInUse = locatedSkill.SkillLevel;
                    }
                    else
                    {
                        // On a cache miss the repository result is stored on the resource, so
                        // later searches for the same process skip this call.
                        SkillLevel skillLevel = RepositoryFactory.CreateResourceRepository().GetSkillLevelOfResourceForProcess(loopResource.ResourceIdentity, activityProcess);
                        ProcessLevelSkill processLevelSkill = new ProcessLevelSkill(activityProcess, skillLevel.Level);
                        loopResource.ProcessLevelSkills.Add(processLevelSkill);

                        loopResource.SkillLevelInUse = processLevelSkill.SkillLevel;
                    }
                }
                else if (this.ResourceSkillUsage.Equals(SkillUsage.ServerLevel))
                {
                    //// use the skill level as found through the Client Services
                    loopResource.SkillLevelInUse = loopResource.MaxServerSkillLevel;
                }
                else
                {
                    // With neither skill mode set, every resource gets level 0, and the search
                    // applies no skill check at all.
                    loopResource.SkillLevelInUse = 0;
                }
            }
        }

        /// <summary>
        /// Sort Descending on skill level
        /// </summary>
        private void SortBySkillLevelDescending()
        {
            AutoAllocationResource[] sortedResources = this.OrderByDescending(x => x.SkillLevelInUse).ToArray();
            this.Clear();
            foreach (AutoAllocationResource sortedResource in sortedResources)
            {
                this.Add(sortedResource);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Method to initialize the instance
        /// </summary>
        private void Initialize()
        {
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Method invokes OnDeserializing event
        /// </summary>
        /// <param name="context">The StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
