/*
 * Carries a tenant's activity statistics across the service boundary as a data contract, and maps
 * them to and from the core model type of the same name. Two detail blocks, for capture and
 * non-capture activities, sit beside six time periods: maximum, minimum and average locked and
 * pending times. ConvertToCoreModel builds a fresh core object, and ConvertFromCoreModel fills
 * this object from one. Both go member by member, hand each nested value to that value's own
 * conversion method, and skip any member that is null.
 */
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// A class that represents the activity statistics of a tenant.
    /// </summary>
    [DataContract(Name = "TenantActivityStats", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActivityStats : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantActivityStats>
    {
        /// <summary>
        /// Tenant activity statistics for capture activities 
        /// </summary>
        [DataMember(Name = "CaptureActivities", Order = 0, IsRequired = false)]
        public TenantActivityStatsDetails CaptureActivities { get; set; }

        /// <summary>
        /// Tenant activity statistics for non-capture activities 
        /// </summary>
        [DataMember(Name = "NonCaptureActivities", Order = 1, IsRequired = false)]
        public TenantActivityStatsDetails NonCaptureActivities { get; set; }

        /// <summary>
        /// The maximum time locked period for an activity
        /// </summary>
        [DataMember(Name = "MaxTimeLocked", Order = 2, IsRequired = false)]
        public TimePeriod MaxTimeLocked { get; set; }

        /// <summary>
        /// The minimum time locked period for an activity
        /// </summary>
        [DataMember(Name = "MinTimeLocked", Order = 3, IsRequired = false)]
        public TimePeriod MinTimeLocked { get; set; }

        /// <summary>
        /// The average time locked period for an activity
        /// </summary>
        [DataMember(Name = "AverageTimeLocked", Order = 4, IsRequired = false)]
        public TimePeriod AverageTimeLocked { get; set; }

        /// <summary>
        /// The maximum time pending period for an activity
        /// </summary>
        [DataMember(Name = "MaxTimePending", Order = 5, IsRequired = false)]
        public TimePeriod MaxTimePending { get; set; }

        /// <summary>
        /// The minimum time pending period for an activity
        /// </summary>
        [DataMember(Name = "MinTimePending", Order = 6, IsRequired = false)]
        public TimePeriod MinTimePending { get; set; }

        /// <summary>
        /// The average time pending period for an activity
        /// </summary>
        [DataMember(Name = "AverageTimePending", Order = 7, IsRequired = false)]
        public TimePeriod AverageTimePending { get; set; }

        /// <summary>
        /// Uses to store unmatched data from Json to object
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // The DataContractSerializer reads and writes this property itself through
            // IExtensibleDataObject, so members this contract does not declare can survive a read
            // followed by a write; neither conversion method below touches it, so such data does
            // not reach or come back from the core model.
            get;
            set;
        }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Returns a new core object whose members hold whatever each nested ConvertToCoreModel
        /// returns; a member that is null here is simply not assigned on the result.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantActivityStats ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Tenants.TenantActivityStats result = new DalsaTix.Core.Model.Tenants.TenantActivityStats();

            // Each member is checked before its conversion is called, because calling it on a null
            // member would throw; for example, an object with only CaptureActivities set yields a
            // core object with only CaptureActivities assigned.
            if (CaptureActivities != null)
            {
                result.CaptureActivities = CaptureActivities.ConvertToCoreModel();
            }

            if (NonCaptureActivities != null)
            {
                result.NonCaptureActivities = NonCaptureActivities.ConvertToCoreModel();
            }

            if (MaxTimeLocked != null)
            {
                result.MaxTimeLocked = MaxTimeLocked.ConvertToCoreModel();
            }

            if (MinTimeLocked != null)
            {
                result.MinTimeLocked = MinTimeLocked.ConvertToCoreModel();
            }

            if (AverageTimeLocked != null)
            {
                result.AverageTimeLocked = AverageTimeLocked.ConvertToCoreModel();
            }

            if (MaxTimePending != null)
            {
                result.MaxTimePending = MaxTimePending.ConvertToCoreModel();
            }

            if (MinTimePending != null)
            {
                result.MinTimePending = MinTimePending.ConvertToCoreModel();
            }

            if (AverageTimePending != null)
            {
                result.AverageTimePending = AverageTimePending.ConvertToCoreModel();
            }

            return result;
        }

        /// <summary>
        /// Assigns only the members whose core counterpart is non-null; a member whose source is
        /// null keeps the value it already had on this instance, so reusing one instance across
        /// calls can leave values from an earlier call in place.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantActivityStats coreModelObject)
        {
            // The argument is validated before any member of this object is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.CaptureActivities != null)
            {
                // A new details object is created on each call rather than converting into the
                // existing one, so a value set by an earlier call is replaced, not merged.
                this.CaptureActivities = new TenantActivityStatsDetails();
                this.CaptureActivities.ConvertFromCoreModel(coreModelObject.CaptureActivities);
            }

            if (coreModelObject.NonCaptureActivities != null)
            {
                this.NonCaptureActivities = new TenantActivityStatsDetails();
                this.NonCaptureActivities.ConvertFromCoreModel(coreModelObject.NonCaptureActivities);
            }

            // The six time periods follow the same create-then-convert pattern, each building its
            // own TimePeriod from the matching core member.
            if (coreModelObject.MaxTimeLocked != null)
            {
                this.MaxTimeLocked = new TimePeriod();
                this.MaxTimeLocked.ConvertFromCoreModel(coreModelObject.MaxTimeLocked);
            }

            if (coreModelObject.MinTimeLocked != null)
            {
                this.MinTimeLocked = new TimePeriod();
                this.MinTimeLocked.ConvertFromCoreModel(coreModelObject.MinTimeLocked);
            }

            if (coreModelObject.AverageTimeLocked != null)
            {
                this.AverageTimeLocked = new TimePeriod();
                this.AverageTimeLocked.ConvertFromCoreModel(coreModelObject.AverageTimeLocked);
            }

            // Members map one to one by name between the contract and core types, so adding a
            // statistic means adding a DataMember with the next Order above and a matching branch
            // both here and in ConvertToCoreModel.
            if (coreModelObject.MaxTimePending != null)
            {
                this.MaxTimePending = new TimePeriod();
                this.MaxTimePending.ConvertFromCoreModel(coreModelObject.MaxTimePending);
            }

            if (coreModelObject.MinTimePending != null)
            {
                this.MinTimePending = new TimePeriod();
                this.MinTimePending.ConvertFromCoreModel(coreModelObject.MinTimePending);
            }

            if (coreModelObject.AverageTimePending != null)
            {
                this.AverageTimePending = new TimePeriod();
                this.AverageTimePending.ConvertFromCoreModel(coreModelObject.AverageTimePending);
            }
        }

        #endregion
    }
}
