using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// LanguageSelector represents the Language Selector Control
    ///</summary>
    [DataContract]
    public class LanguageSelectorControl : FormControl
    {
        /// <summary>
        /// Default Language Selector Control Constructor
        /// </summary>
        public LanguageSelectorControl()
        {

            // Initialize does nothing yet; it is still called here so that this constructor and
            // deserialization set up the same defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of LanguageSelectorControl for the given form
        /// </summary>
        public LanguageSelectorControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.LanguageSelector)
        {

        }

        /// <summary>
        /// Gets or Sets the SessionId mapped to the LanguageSelector Control
        /// </summary>
        [DataMember]
        public string SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the TaldeRo Job Id 
        /// </summary>
        [DataMember]
        public string JobId
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Border Color
        /// </summary>
        [DataMember]
        public string BorderColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Back Color
        /// </summary>
        [DataMember]
        public string BackColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Fore Color
        /// </summary>
        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Border Width
        /// </summary>
        [DataMember]
        public short BorderWidth
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Border Style
        /// </summary>
        [DataMember]
        public BorderStyle BorderStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Font Info
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the Visible
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the ClientIdMode
        /// </summary>
        [DataMember]
        public ClientIdMode ClientIdMode
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the EnableTheming
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        [DataMember]
        public bool EnableTheming
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the EnableViewState
        /// </summary>
        [DataMember]
        public bool EnableViewState
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the ViewStateMode
        /// </summary>
        [DataMember]
        public ViewStateMode ViewStateMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Skin Id
        /// </summary>
        [DataMember]
        public string SkinId
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by the default constructor and OnDeserializing, so any default added here also
        /// applies to deserialized instances.
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook calls Initialize before
        /// the members are read. Members missing from the payload keep what Initialize set.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
