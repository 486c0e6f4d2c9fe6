/*
 * Pairs a Job with a CreateNewJobActivity and optional SynchronousJobInitData in one data
 * contract.
 */
using DalsaTix.Core.Model.Synchronous;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;


namespace DalsaTix.Core.Model.Jobs
{
    
    [DataContract]
    public class InitializeSubJob
    {
        /// <summary>
        /// The parameterless constructor leaves all three properties null, and the two-argument one
        /// still leaves InitData null, so InitData is always set separately.
        /// </summary>
        public InitializeSubJob()
        {
        }

        public InitializeSubJob(Job subJob, CreateNewJobActivity newJobActivity)
        {
            SubJob = subJob;
            NewJobActivity = newJobActivity;
        }

        [DataMember]
        public Job SubJob { get; set; }

        [DataMember]
        public CreateNewJobActivity NewJobActivity { get; set; }

        [DataMember]
        public SynchronousJobInitData InitData { get; set; }


    }
}
