using DalsaTix.Core.Model.JobSchedulers;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.JobSchedulers
{
    /// <summary>
    /// Container for a page of job schedules plus the last schedule returned.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "required")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobSchedules")]
    public class JobSchedules : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.JobSchedulers.JobSchedules>
    {
        /// <summary>
        /// Both members are created up front because ConvertFromCoreModel uses them without null
        /// checks.
        /// </summary>
        public JobSchedules()
        {
             JobScheduleCollection =  new JobScheduleCollection() ;
             LastJobSchedule = new JobScheduleIdentity();
        }

        /// <summary>
        /// Order fixes the element sequence on the wire: the collection first, then
        /// LastJobSchedule.
        /// </summary>
        [DataMember(Name = "JobScheduleCollection", Order = 1, IsRequired = false)]
        public JobScheduleCollection JobScheduleCollection { get; set; }

        [DataMember(Name = "LastJobSchedule", Order = 2, IsRequired = false)]
        public JobScheduleIdentity LastJobSchedule { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts a SDK JobSchedules object into a Core Model object
        /// </summary>
        /// <returns>Core Model JobSchedule object</returns>
        public DalsaTix.Core.Model.JobSchedulers.JobSchedules ConvertToCoreModel()
        {
            var coreJobSchedules = new DalsaTix.Core.Model.JobSchedulers.JobSchedules();
            // Items are copied one by one into the core object's own collection rather than
            // replacing it.
            if (JobScheduleCollection != null)
            {
                foreach (var jobSchedule in JobScheduleCollection.ConvertToCoreModel())
                {
                    coreJobSchedules.JobScheduleCollection.Add(jobSchedule);
                }
            }
            // A null LastJobSchedule leaves the core object's value as it is.
            if (LastJobSchedule != null)
            {
                coreJobSchedules.LastJobSchedule = LastJobSchedule.ConvertToCoreModel();
            }
            return coreJobSchedules;
        }

        /// <summary>
        /// Converts a Core Model JobSchedule object into a SDK representation
        /// </summary>
        /// <param name="coreModelObject">The Core Model representation of the JobSchedule</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.JobSchedules coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core collection leaves the existing SDK collection as it is.
            if (coreModelObject.JobScheduleCollection != null)
            {
                JobScheduleCollection.ConvertFromCoreModel(coreModelObject.JobScheduleCollection);
            }
            // LastJobSchedule is not null-checked, so a core object without one fails inside the
            // identity conversion.
            LastJobSchedule.ConvertFromCoreModel(coreModelObject.LastJobSchedule);
        }
    }
}
