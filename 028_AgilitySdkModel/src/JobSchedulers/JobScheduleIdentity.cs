/*
 * Carries a job schedule's identity as a serializable contract and maps it to and from the
 * matching core model object. Id, ScheduleId, Name and ScheduleType travel as plain values.
 * ScheduleType is a short here and an enumeration on the core side. Both conversion methods copy
 * ScheduleId only when it holds text.
 */
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobScheduleIdentity")]
    public class JobScheduleIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity>
    {
        private int id;
        /// <summary>
        /// Kept as a short on the wire. The conversions cast it to and from the core enumeration
        /// without checking the range, so a number that the enumeration does not define passes
        /// through unchanged.
        /// </summary>
        private short scheduleType;

        /// <summary>
        /// Starts as an empty string so a fresh instance never reports a null ScheduleId. If
        /// ConvertFromCoreModel receives a null or empty core value, this starting value is kept.
        /// </summary>
        private string scheduleId = string.Empty;
        private string name = string.Empty;

        public JobScheduleIdentity()
        {
        }

        [DataMember]
        [Identity]
        public int Id
        {
            set { id = value; }
            get { return id; }
        }

        [DataMember]
        [Identity]
        public string ScheduleId
        {
            set { scheduleId = value; }
            get { return scheduleId; }
        }

        [DataMember]
        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        [DataMember]
        public short ScheduleType
        {
            set { scheduleType = value; }
            get { return scheduleType; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts a SDK JobScheduleIdentity object into a Core Model object
        /// </summary>
        /// <returns>Core Model JobScheduleIdentity object</returns>
        public DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity ConvertToCoreModel()
        {
            var coreJobScheduleIdentity = new DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity();
            coreJobScheduleIdentity.Id = Id;
            // A null or empty ScheduleId is skipped, which leaves whatever the new core object
            // starts with.
            if (!string.IsNullOrEmpty(ScheduleId)) coreJobScheduleIdentity.ScheduleId = this.ScheduleId;
            coreJobScheduleIdentity.Name = this.Name;
            coreJobScheduleIdentity.ScheduleType = (ScheduleType)ScheduleType;
            return coreJobScheduleIdentity;
        }

        /// <summary>
        /// Converts a Core Model JobSchedulIdentity object into a SDK representation
        /// </summary>
        /// <param name="coreModelObject">The Core Model representation of the JobSchedulIdentity</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            // If the core ScheduleId is null or empty, the current ScheduleId is kept rather than
            // overwritten.
            if (!string.IsNullOrEmpty(coreModelObject.ScheduleId)) ScheduleId = coreModelObject.ScheduleId;
            Name = coreModelObject.Name;
            ScheduleType = (short)coreModelObject.ScheduleType;
        }
    }
}
