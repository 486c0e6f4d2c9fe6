/*
 * A serializable form of the work queue form type that records which work queue definition it
 * targets and runs the same setup whether constructed or deserialized.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class WorkQueueForm : Form
    {
        public WorkQueueForm() : base(FormType.WorkQueueForm)
        {
            this.Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionIdentity WorkType { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook repeats the constructor's setup
        /// before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
