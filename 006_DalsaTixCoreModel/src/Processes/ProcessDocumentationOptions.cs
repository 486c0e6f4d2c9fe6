/*
 * Data contract with the inputs for producing process documentation: the process identity, a
 * process image as a string, a locale, a DocumentationMode value, and whether associated processes
 * are included.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class ProcessDocumentationOptions
    {
        
        #region Constructors

        public ProcessDocumentationOptions()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public string ProcessImage { get; set; }

        [DataMember]
        public string Locale { get; set; }

        [DataMember]
        public DocumentationMode DocumentationMode { get; set; }

        [DataMember]
        public bool IncludeAssociatedProcesses { get; set; }

        #endregion Public properties

        #region Private methods
        /// <summary>
        /// Sets no defaults, so ProcessIdentity, ProcessImage and Locale start null,
        /// DocumentationMode starts at the enum's zero value and IncludeAssociatedProcesses starts
        /// false.
        /// </summary>
        private void Initialize()
        {

        }
        #endregion Private methods
        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    #endregion item serialization methods
    }
}
