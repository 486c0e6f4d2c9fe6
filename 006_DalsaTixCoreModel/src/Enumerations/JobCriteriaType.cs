/*
 * Job type criteria, numbered implicitly 0 to 3 from JobTypeCriteriaNormalJob to
 * JobTypeCriteriaAllExcludingSubJob.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobCriteriaType
    {
        [EnumMember]
        JobTypeCriteriaNormalJob = 0,
        [EnumMember]
        JobTypeCriteriaCase,
        [EnumMember]
        JobTypeCriteriaAssociatedJob,
        [EnumMember]
        JobTypeCriteriaAllExcludingSubJob,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        All = JobTypeCriteriaAllExcludingSubJob,
        /// <summary>
        /// Fragment, Model and Standard, like All above, only rename existing values: Fragment is
        /// 2, Model is 1 and Standard is 0, so the enum still has four distinct values.
        /// </summary>
        [EnumMember]
        Fragment = JobTypeCriteriaAssociatedJob,
        [EnumMember]
        Model = JobTypeCriteriaCase,
        [EnumMember]
        Standard = JobTypeCriteriaNormalJob,
    }
}
