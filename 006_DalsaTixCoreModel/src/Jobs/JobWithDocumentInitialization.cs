/*
 * Extends ProcessInitialization with a RuntimeDocument that starts as an empty instance rather
 * than null, both after construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.CaseProcesses;
using System.Xml.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	[DataContract]
	public class JobWithDocumentInitialization : ProcessInitialization
	{
		public JobWithDocumentInitialization()
		{
			Initialize();
		}

        [DataMember]
        public RuntimeDocument Document { get; set; }

        private void Initialize()
        {
            Document = new RuntimeDocument();
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so this hook creates the
        /// default document; a serialized Document then replaces it, and an absent one leaves the
        /// empty instance.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
