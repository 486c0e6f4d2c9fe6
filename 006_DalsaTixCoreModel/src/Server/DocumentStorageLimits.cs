/*
 * Carries a short notification limit and the process identity to notify for document storage as a
 * data contract; the default constructor and the deserializing hook both call Initialize.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;

using JetBrains.Annotations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
    public class DocumentStorageLimits
    {
        public DocumentStorageLimits()
        {
            Initialize();
        }

		/// <summary>
		/// Copies both values from the source without calling Initialize, so NotificationProcess
		/// ends up as whatever the source held.
		/// </summary>
		[UsedImplicitly]
		public DocumentStorageLimits([NotNull] DocumentStorageLimits documentStorageLimits)
        {
            ArgumentValidator.ValidateForNotNull(nameof(documentStorageLimits), documentStorageLimits);

            NotificationLimit = documentStorageLimits.NotificationLimit;
            NotificationProcess = documentStorageLimits.NotificationProcess;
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
        /// Runs before any member is read, since deserialization skips constructors.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
