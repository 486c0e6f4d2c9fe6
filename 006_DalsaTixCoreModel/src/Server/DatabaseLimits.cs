/*
 * Holds a short notification limit and the process identity to notify for database limits as a
 * data contract, with NotificationProcess set to a new ProcessIdentity by construction or
 * deserialization.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;

using JetBrains.Annotations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
    public class DatabaseLimits
    {
        public DatabaseLimits()
        {
            Initialize();
        }

        [UsedImplicitly]
        public DatabaseLimits([NotNull] DatabaseLimits databaseLimits)
        {
            ArgumentValidator.ValidateForNotNull(nameof(databaseLimits), databaseLimits);

            NotificationLimit = databaseLimits.NotificationLimit;
            NotificationProcess = databaseLimits.NotificationProcess;
		}

        [DataMember]
		public ProcessIdentity NotificationProcess { get; set; }

		[DataMember]
		public short NotificationLimit { get; set; }

        private void Initialize()
        {
            NotificationProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Data contract deserialization skips constructors, so this hook runs Initialize before
        /// members are read; if the data lacks NotificationProcess, it stays a new ProcessIdentity
        /// instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
