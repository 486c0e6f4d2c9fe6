/*
 * Identifies a schedule by Id, Name and a numeric schedule type, and converts it to and from the
 * core ScheduleIdentity. Both directions copy Id only when it is non-empty. This lets a blank Id
 * leave the receiving object's Id untouched, while Name and ScheduleType are always overwritten.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Annotations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "ScheduleIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScheduleIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.ScheduleIdentity>
    {
        #region fields

        /// <summary>
        /// Defaults to an empty string, so a new identity reads as "" rather than null. The setters
        /// still accept null.
        /// </summary>
        private string id = String.Empty;
        private string name = String.Empty;
        private short scheduleType;
        #endregion

        public ScheduleIdentity()
        {
        }


        #region Public Properties
        [DataMember(Name = "Id", IsRequired = false)]
        [Identity]
        public string Id
        {
            set { id = value; }
            get
            {
                return id;
            }
        }
        [DataMember(Name = "Name", IsRequired = false)]
        public string Name
        {
            set { name = value; }
            get
            {
                return name;
            }
        }
        /// <summary>
        /// Held as a short here and as the core ScheduleType enum in the core model.
        /// </summary>
        [DataMember(Name = "ScheduleType", IsRequired = false)]
        public short ScheduleType
        {
            set { scheduleType = value; }
            get
            {
                return scheduleType;
            }
        }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<JobSchedulers.ScheduleIdentity> Members

        public CoreJobSchedulers.ScheduleIdentity ConvertToCoreModel()
        {
            var returnValue = new CoreJobSchedulers.ScheduleIdentity();
            // A null or empty Id leaves the core Id at its constructor default.
            if (!string.IsNullOrEmpty(Id))
            {
                returnValue.Id = Id;
            }
            returnValue.Name = Name;
            // The short is cast to the enum without a range check, so undefined values pass
            // through unchanged.
            returnValue.ScheduleType = (DalsaTix.Core.Model.Enumerations.ScheduleType)ScheduleType;
            return returnValue;
        }

        public void ConvertFromCoreModel(CoreJobSchedulers.ScheduleIdentity coreModelObject)
        {
            //validate parameter
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            //initialize this instance fields
            if (!string.IsNullOrEmpty(coreModelObject.Id))
            {
                // Only a non-empty core Id overwrites the current one.
                Id = coreModelObject.Id;
            }
            Name = coreModelObject.Name;
            // Any defined or undefined enum value converts, since the cast to short does not check
            // range.
            ScheduleType = (short)coreModelObject.ScheduleType;
        }
        #endregion
    }
}
