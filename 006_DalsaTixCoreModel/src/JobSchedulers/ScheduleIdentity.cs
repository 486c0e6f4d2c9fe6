using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class ScheduleIdentity
    {
        #region ATTRIBUTES

        private string id = string.Empty;
        private string name = string.Empty;
        private bool automaticallyPopulate = true; // default to true

        #endregion

        #region Constructors

        public ScheduleIdentity()
        {
            this.Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the AC_JOB_SCHEDULE.ID
        /// This is the unique ID for any schedule.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobScheduleIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The lookup happens only when auto-population is still on, no id is known yet and
                // a name is available to look it up by; an empty name returns the empty id without
                // a service call.
                if (this.automaticallyPopulate == true && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(this.Name))
                {
                    Logger.LogMessage("ScheduleIdentity.Id - get Id via automaticallyPopulate");

                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // A new channel factory is created and disposed on every lookup, so
                        // repeated reads that still find no id will call the service each time.
                        var profile = factory.CreateChannel().GetScheduleIdentity(GlobalSettings.SystemSessionId, this);
                        // When the service finds no match the id stays empty, so the next read
                        // tries the lookup again.
                        if (profile != null)
                        {
                            this.id = profile.id;
                        }
                    }
                }
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Id will be POPULATED AUTOMATICALLY in the Get() operation.
        /// This will involve a look-up of the ID for the Name of this schedule.
        /// </summary>
        public bool AutomaticallyPopulate
        {
            get
            {
                return this.automaticallyPopulate;
            }
            set
            {
                this.automaticallyPopulate = value;
            }
        }

        /// <summary>
        /// Gets or sets the AC_JOB_SCHEDULE.NAME (Unique schedule name).
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the schedule.
        /// </summary>
        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        /// <summary>
        /// Reading Id here can trigger the service lookup, so logging this object may cause a
        /// remote call.
        /// </summary>
        public override string ToString()
        {
            var messageRequested = string.Format(
                CultureInfo.InvariantCulture,
                "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", this.Id, this.Name, this.AutomaticallyPopulate);
            return messageRequested;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Populates the job schedule identity from another job schedule identity. Typically from an input object.
        /// </summary>
        /// <param name="jobScheduleIdentity">
        /// The job schedule identity.
        /// </param>
        public void PopulateScheduleIdentityFromJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("JobScheduleIdentity", jobScheduleIdentity);
            // An empty incoming ScheduleId keeps the current id, while Name and ScheduleType are
            // always overwritten, even with null.
            if (!string.IsNullOrEmpty(jobScheduleIdentity.ScheduleId))
            {
                this.id = jobScheduleIdentity.ScheduleId;
            }
            this.name = jobScheduleIdentity.Name;
            this.ScheduleType = jobScheduleIdentity.ScheduleType;
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Resets every field so that construction and deserialization start from the same state.
        /// </summary>
        private void Initialize()
        {
            this.id = string.Empty;
            this.name = string.Empty;
            this.automaticallyPopulate = true;
            this.ScheduleType = ScheduleType.JobSchedule;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // AutomaticallyPopulate is not a data member, so the receiving side gets it from
            // Initialize and has it set to true; this flag change only affects the sending
            // instance, which will no longer look up its id afterwards.
            this.automaticallyPopulate = false; // set the automaticallyPopulate to false, so when this object is unserialized and used in the other thread, the call to retrieve the ID will not be executed anymore.
        }

        /// <summary>
        /// Constructors are skipped during deserialization, so this restores the field defaults,
        /// including automatic population, before the serialized members are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
