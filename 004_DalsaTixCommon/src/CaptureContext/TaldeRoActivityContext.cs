using System;
using System.Runtime.Serialization;
using System.Security;

namespace DalsaTix.Common.CaptureContext
{
    /// <summary>
    /// Activity context with an instance id; the id can only be set through the constructor.
    /// </summary>
    [Serializable]
    [DataContract]
    [SecuritySafeCritical]
    public class TaldeRoActivityContext : TaldeRoActivityContextBase
    {
        public TaldeRoActivityContext() : this(Guid.Empty, new TaldeRoActivityContextBase())
        {
        }

        /// <summary>
        /// A null base context yields default job fields. The classification group is copied only
        /// when the base is itself a TaldeRoActivityContext, and it is shared by reference,
        /// not cloned.
        /// </summary>
        public TaldeRoActivityContext(Guid activityInstanceId, TaldeRoActivityContextBase baseContext)
        {
            if (baseContext == null)
            {
                baseContext = new TaldeRoActivityContextBase();
            }
            ActivityInstanceId = activityInstanceId;
            JobId = baseContext.JobId;
            NodeId = baseContext.NodeId;
            EmbeddedProcessCount = baseContext.EmbeddedProcessCount;
            ActivityType = baseContext.ActivityType;

            var baseContextExtended = baseContext as TaldeRoActivityContext;
            if (baseContextExtended != null)
            {
                ClassificationGroup = baseContextExtended.ClassificationGroup;
            }
        } 

        [DataMember]
        public ClassificationGroupContext ClassificationGroup
        {
            get; set;
        }

        [DataMember]
        public Guid ActivityInstanceId
        {
            get;
            private set;
        }
    }
}
