/*
 * Extends DBFilter with an optional start-time window, a process identity and a category identity.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using System;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	
	[DataContract]
	public class UpgradeJobFilter : DBFilter
	{
        public UpgradeJobFilter()
        {
            Initialize();
        }

        /// <summary>
        /// Both bounds are nullable, so either end of the window can be left open.
        /// </summary>
        [DataMember]
		public DateTime? StartTimeFrom { get; set; }

		

		[DataMember]
		public DateTime? StartTimeTo { get; set; }

		

		[DataMember]
		public ProcessIdentity Process { get; set; }

		

		[DataMember]
		public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Process and Category start as empty identities, also before deserialization, so they are
        /// null only if a payload sends null explicitly.
        /// </summary>
        private void Initialize()
        {
            Category = new CategoryIdentity();
            Process = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
