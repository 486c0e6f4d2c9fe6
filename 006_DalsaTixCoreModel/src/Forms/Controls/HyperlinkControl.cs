using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// Hyper Link represents the Hyper Link Control
    ///</summary>
    [DataContract]
    public class HyperlinkControl : FormControl
    {
        /// <summary>
        /// Default Hyper Link Control Constructor
        /// </summary>
        public HyperlinkControl()
        {

            // Keeps new instances and deserialized ones on the same, currently empty, defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of HyperlinkControl for the given form
        /// </summary>
        public HyperlinkControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Hyperlink)
        {

        }

        /// <summary>
        /// Gets or Sets the Text
        /// </summary>
        [DataMember]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the NavigationUrl
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
        public string NavigationUrl
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Target
        /// </summary>
        [DataMember]
        public short Target
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Redirect action
        /// </summary>
        [DataMember]
        public FormActionIdentity Redirect
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Font
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        /// <summary>
        /// Text Alignment
        /// </summary>
        [DataMember]
        public short TextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing is created here, so Font and Redirect stay null until a caller or the payload
        /// sets them.
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// The serializer does not call constructors, so defaults must also be applied here.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
