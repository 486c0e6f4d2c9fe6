using System;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Class describing a trans server profile published to Agility.Sdk.Model.Management client.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "TransServerServiceProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
    public class TransServerServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.TransServerServiceProfile>
    {
        /// <summary>
        /// Unique identity of the service profile.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// Name of the trans server pool.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PoolName", Order = 1, IsRequired = false)]
        public string PoolName { get; set; }

        /// <summary>
        /// The maximum number of activities processed simultaneously by the trans server.
        /// From 0 to Int32 max value.Trans services determine this based on a white list that contains certain activities e.g DocumentUpload, RetryDocExport that are treated as synchronous calls whose number of processing slots don't need to be limited
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "MaxProcessingSlotsNumber", Order = 2, IsRequired = false)]
        public Int32 MaxProcessingSlotsNumber { get; set; }

        /// <summary>
        /// The number indicating in what order with other activities this one is processed. From 0 to 255.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TransformationServerActivityOrder", Order = 3, IsRequired = false)]
        public short TransformationServerActivityOrder { get; set; }

        /// <summary>
        /// Number of slots dedicated to process synchronous transformation requests.
        /// Reserved for processing synchronous activities e.g. TransEntry.DocumentUpload.
        /// Needed as trans servers also process asynchronous activities e.g. classx.
        /// Design is done in order to give ability to disable throttling e.g. for Document Upload Activity.
        /// From 0 to Int32 max value.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ReservedSlotsNumber", Order = 4, IsRequired = false)]
        public Int32 ReservedSlotsNumber { get; set; }

        /// <summary>
        /// Time interval in minutes after which taken stale activities are assumed as timed out.
        /// From 2 to Int32 max value.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TakenActivitiesResetTimeoutInMinutes", Order = 5, IsRequired = false)]
        public Int32 TakenActivitiesResetTimeoutInMinutes { get; set; }

        /// <summary>
        /// Time interval in minutes after which taken stale activities are reset.
        /// From 1 to 3600.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ResetActivitiesIntervalMinutes", Order = 6, IsRequired = false)]
        public Int32 ResetActivitiesIntervalMinutes { get; set; }

        /// <summary>
        /// Disables or enables execution of online learning requests for a trans server.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "OnlineLearningExecutionEnabled", Order = 7, IsRequired = false)]
        public bool OnlineLearningExecutionEnabled { get; set; }

        /// <summary>
        /// Specifies if EnableSynchronousCalls for activities is processed.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "EnableSynchronousCalls", Order = 8, IsRequired = false)]
        public bool EnableSynchronousCalls { get; set; }

        /// <summary>
        /// Max tenant active automatic activities. Does not affect activities with EnableSynchronousCalls=true  on TransServer service profies.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "MaxTenantActiveAutoActivities", Order = 9, IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivities { get; set; }
        
        /// <summary>
        /// Max tenant active automatic activities back off. This is the amount of time in seconds before trying to take activity again.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "MaxTenantActiveAutoActivitiesBackOffInSecs", Order = 10, IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivitiesBackOffInSecs { get; set; }

        /// <summary>
        /// A null Identity is skipped. The documented ranges for slot counts and timeouts, such as
        /// 2 and up or 1 to 3600, are not checked here and pass through as given.
        /// </summary>
        public DalsaTix.Core.Model.Management.TransServerServiceProfile ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Management.TransServerServiceProfile converted = new DalsaTix.Core.Model.Management.TransServerServiceProfile();
            // Identity is not required on the wire and may be null.
            if (this.Identity != null)
            {
            converted.Identity = this.Identity.ConvertToCoreModel();
            }
            converted.EnableSynchronousCalls = this.EnableSynchronousCalls;
            converted.MaxProcessingSlotsNumber = this.MaxProcessingSlotsNumber;
            converted.OnlineLearningExecutionEnabled = this.OnlineLearningExecutionEnabled;
            converted.PoolName = this.PoolName;
            converted.ResetActivitiesIntervalMinutes = this.ResetActivitiesIntervalMinutes;
            converted.TransformationServerActivityOrder = this.TransformationServerActivityOrder;
            converted.ReservedSlotsNumber = this.ReservedSlotsNumber;
            converted.TakenActivitiesResetTimeoutInMinutes = this.TakenActivitiesResetTimeoutInMinutes;
            converted.MaxTenantActiveAutoActivities = this.MaxTenantActiveAutoActivities;
            converted.MaxTenantActiveAutoActivitiesBackOffInSecs = this.MaxTenantActiveAutoActivitiesBackOffInSecs;
            return converted;

        }

        /// <summary>
        /// A null core object is rejected before any field is copied. A null core Identity leaves
        /// any existing Identity in place instead of clearing it.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.TransServerServiceProfile coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            if (coreModelObject.Identity != null)
            {
                // A new instance is assigned rather than reusing the current Identity.
                this.Identity = new ServiceProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            
            // All scalar settings are copied one to one. Only Identity receives special handling.
            this.EnableSynchronousCalls = coreModelObject.EnableSynchronousCalls;
            this.MaxProcessingSlotsNumber = coreModelObject.MaxProcessingSlotsNumber;
            this.OnlineLearningExecutionEnabled = coreModelObject.OnlineLearningExecutionEnabled;
            this.PoolName = coreModelObject.PoolName;
            this.ResetActivitiesIntervalMinutes = coreModelObject.ResetActivitiesIntervalMinutes;
            this.TransformationServerActivityOrder = coreModelObject.TransformationServerActivityOrder;
            this.ReservedSlotsNumber = coreModelObject.ReservedSlotsNumber;
            this.TakenActivitiesResetTimeoutInMinutes = coreModelObject.TakenActivitiesResetTimeoutInMinutes;
            this.MaxTenantActiveAutoActivities = coreModelObject.MaxTenantActiveAutoActivities;
            this.MaxTenantActiveAutoActivitiesBackOffInSecs = coreModelObject.MaxTenantActiveAutoActivitiesBackOffInSecs;

        }
    }
}
