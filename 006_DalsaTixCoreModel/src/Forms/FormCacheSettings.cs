/*
 * Serializable switches and size limits for the activity, document and folder form caches, each
 * with its own enabled flag and its own short maximum size.
 */
using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract(Namespace = DataContractNamespace.Platform.Type.Value)]
    public class FormCacheSettings
    {
        public FormCacheSettings()
        {
        }

        [DataMember]
        public bool ActivityFormCacheEnabled { get; set; }
        [DataMember]
        public bool DocumentFormCacheEnabled { get; set; }
        [DataMember]
        public bool FolderFormCacheEnabled { get; set; }
        /// <summary>
        /// The sizes are short, so each limit lies between -32768 and 32767, and no range check is
        /// made here.
        /// </summary>
        [DataMember]
        public short ActivityFormCacheMaxSize { get; set; }
        [DataMember]
        public short DocumentFormCacheMaxSize { get; set; }
        [DataMember]
        public short FolderFormCacheMaxSize { get; set; }
        /// <summary>
        /// Initializes data after deserialization
        /// </summary>
        private void Initialize()
        {
        }
        /// <summary>
        /// Handles the OnDeserializing event.
        /// </summary>
        /// <param name="context">The StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, since deserialization does not call the constructor,
            // but Initialize has an empty body, so no state changes.
            this.Initialize();
        }
    }
}
