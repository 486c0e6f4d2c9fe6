using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class PerceptiveViewerControl : FormControl
    {
        #region Constructor

        public PerceptiveViewerControl() : base() 
        {
            Initialize();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not call Initialize. Defaults placed
        /// there would not reach instances created with a form identity.
        /// </summary>
        public PerceptiveViewerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.PerceptiveViewer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Perceptive Content Site
        /// </summary>
        [DataMember()]
        public IntegrationSiteIdentity PerceptiveContentSiteIdentity { get; set; }

        /// <summary>
        /// The Perceptive Content Document Identifier
        /// </summary>
        [DataMember()]
        public MappedItem DocumentId { get; set; }

        /// <summary>
        /// Determines whether the Document properties are shown.
        /// </summary>
        [DataMember()]
        public bool ShowProperties { get; set; }

        /// <summary>
        /// Determines whether the Document forms are shown.
        /// </summary>
        [DataMember()]
        public bool ShowForms { get; set; }

        /// <summary>
        /// Determines whether the Document thumbnails are shown.
        /// </summary>
        [DataMember()]
        public bool ShowThumbnails { get; set; }

        /// <summary>
        /// Determines whether the Viewer should be visible.
        /// </summary>
        [DataMember()]
        public bool Visible { get; set; }

        /// <summary>
        /// The Style of the border.
        /// </summary>
        [DataMember()]
        public BorderStyle Border { get; set; }
        #endregion

        /// <summary>
        /// Called from the parameterless constructor and before deserialization. It sets nothing,
        /// so all members keep their CLR defaults of null or false.
        /// </summary>
        private void Initialize()
        {
            
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook is where defaults would
        /// reach deserialized instances.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
