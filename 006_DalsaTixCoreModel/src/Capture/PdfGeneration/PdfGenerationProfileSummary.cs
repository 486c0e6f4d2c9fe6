using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    /// <summary>
    /// This is the container object for pdf generation profile data.
    /// </summary>
    [DataContract]
    public class PdfGenerationProfileSummary
    {
        #region Constructor

        /// <summary>
        /// Constructs a new <see cref="PdfGenerationProfileSummary"/>
        /// </summary>
        public PdfGenerationProfileSummary() { Initialize(); }

        #endregion

        #region Public Properties

        /// <summary>
        /// The identity of the profile (name/id)
        /// </summary>
        [DataMember]
        public PdfGenerationProfileIdentity Identity { get; set; }

        /// <summary>
        /// The description of the pdf generation profile.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The permission type (powerusers, specific users, etc) 
        /// assigned to this profile.
        /// </summary>
        [DataMember]
        public PermissionType PermissionType { get; set; }

        #endregion

        #region  DataContract Overrides

        /// <summary>
        /// DataContractSerializer does not call the constructor. This keeps Identity non-null when
        /// the message omits it. Description may still arrive null, and PermissionType defaults to
        /// its zero value.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing( StreamingContext context ) { Initialize(); }
        // ReSharper restore UnusedParameter.Local

        private void Initialize()
        {
            // Only Identity gets a default. Description starts out null.
            this.Identity = new PdfGenerationProfileIdentity();
        }
        #endregion
    }
}
