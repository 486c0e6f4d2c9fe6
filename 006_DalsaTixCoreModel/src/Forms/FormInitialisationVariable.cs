using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// SuppressMessage affects only code analysis. Both members start null.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name",
      Justification = "For Now no change in method name")]
    public class FormInitialisationVariable
    {
        public FormInitialisationVariable()
        {
            this.Initialize();
        }
        /// <summary>
        /// Gets or sets the VariableIdentity of the FormInitialisationVariable.
        /// </summary>
        [DataMember()]
        public FormVariableIdentity VariableIdentity
        {
            // Initialize does not create this, so it is null unless set or deserialized.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Source of the FormInitialisationVariable.
        /// </summary>
        [DataMember()]
        public string Source
        {
            get;
            set;
        }
        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize is empty, so only payload values populate a deserialized instance.
            Initialize();
        }
    }
}
