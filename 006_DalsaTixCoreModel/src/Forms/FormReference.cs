using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// ReferenceId starts null and ReferenceType at the enum's zero value.
    /// </summary>
    [DataContract()]
    public class FormReference
    {
        /// <summary>
        /// Initializes a new instance of the FormReference class.
        /// </summary>
        public FormReference()
        {
            Initialize();
        }
        #region Properties
        /// <summary>
        /// Gets or sets the ReferenceId for the FormReference.
        /// </summary>
        [DataMember()]
        public string ReferenceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ReferenceType for the FormReference.
        /// </summary>
        [DataMember()]
        public DalsaTix.Core.Model.Enumerations.FormReferenceType ReferenceType
        {
            // Holds the zero value of FormReferenceType when the payload omits it.
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Function to initialize object
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize is empty, so deserialized instances get only what the payload carries.
            Initialize();
        }
    }
}
