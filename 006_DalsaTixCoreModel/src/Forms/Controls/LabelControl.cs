using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Label control.
    /// </summary>
    [DataContract]
    public class LabelControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LabelControl class.
        /// </summary>
        public LabelControl()
        {
            // Sets ControlType to Label here because this constructor does not pass a control type
            // to the base.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the LabelControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public LabelControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Label)
        {
            // ControlType comes from the base constructor on this path, so only Font needs
            // setting.
            this.Font = new FontInfo();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets Text Value.
        /// </summary>
        [DataMember]
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }
        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Gets or sets labelType.
        /// </summary>
        [DataMember]
        public LabelType LabelType { get; set; }
        /// <summary>
        /// Gets or sets HeadingSize.
        /// </summary>
        [DataMember]
        public short HeadingSize { get; set; }

        /// <summary>
        /// Gets or sets whether to display date without time
        /// </summary>
        [DataMember]
        public bool DisplayDateWithoutTime { get; set; }

        #endregion
        #region Public Methods
        /// <summary>
        /// Adds no events of its own; a label exposes only what the base class creates.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to initialize the data.
        /// </summary>
        private void Initialize()
        {
            // Font is never null after construction or deserialization unless the payload sets it
            // to null.
            this.Font = new FontInfo();
            // Also runs during deserialization, and a serialized ControlType member read
            // afterwards replaces it.
            this.ControlType = FormControlType.Label;
        }

        /// <summary>  
        /// Method to initialize during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so default Font and ControlType exist even for
            // payloads that omit them.
            this.Initialize();
        }
        #endregion
    }
}
