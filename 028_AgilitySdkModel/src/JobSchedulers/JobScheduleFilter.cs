/*
 * Carries a job-schedule filter, a category identity plus a numeric schedule type, in the SDK data
 * contract and converts it to and from the core filter. Both conversion methods copy ScheduleType
 * only inside the Category null check. With no category, the core filter or this object keeps
 * whatever ScheduleType it already had.
 */
#region Namespaces

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreCategories = DalsaTix.Core.Model.Categories;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
#endregion

namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "JobScheduleFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobScheduleFilter : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.JobScheduleFilter>
    {

        #region Constructor

        public JobScheduleFilter()
        {
        }

        #endregion

        #region Properties

        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public CategoryIdentity Category { get; set; }
        /// <summary>
        /// With no Name or Order given, this member serializes under its property name.
        /// DataContractSerializer writes members without an Order before ordered ones, so
        /// ScheduleType precedes Category on the wire.
        /// </summary>
        [DataMember]
        public short ScheduleType { get; set; }

        #endregion

        #region IExtensibleDataObject member

        /// <summary>
        /// Holds XML elements this contract does not know, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region ICoreModelConvertible<JobSchedulers.JobScheduleFilter> Members

        public CoreJobSchedulers.JobScheduleFilter ConvertToCoreModel()
        {
            CoreJobSchedulers.JobScheduleFilter coreJobScheduleFilter = new CoreJobSchedulers.JobScheduleFilter();
            if (Category != null)
            {
                coreJobScheduleFilter.Category = new CoreCategories.CategoryIdentity();
                coreJobScheduleFilter.Category = Category.ConvertToCoreModel();
                // The short is cast straight to the core enum with no range check, so any value,
                // defined or not, passes through.
                coreJobScheduleFilter.ScheduleType = (DalsaTix.Core.Model.Enumerations.ScheduleType)ScheduleType;
            }
            return coreJobScheduleFilter;
        }

        public void ConvertFromCoreModel(CoreJobSchedulers.JobScheduleFilter coreModelObject)
        {
            // The argument is validated as not null before any of its members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
                ScheduleType = (short)coreModelObject.ScheduleType;
            }
        }

        #endregion
    }
}
