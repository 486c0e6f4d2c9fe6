using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Class that defines an Activity Action button control
    /// </summary>
    [DataContract(Namespace = ServerConstants.TemplateNamespace)]
    public class ActivityActionButtonControl : FormControl
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor
        /// </summary>
        public ActivityActionButtonControl()
        {
            // Sets the options and control type. A control built this way gets ControlType without
            // going through the base identity constructor.
            Initialize();
        }

        /// <summary>
        /// Constructor including the forms identity
        /// </summary>
        /// <param name="formIdentity">The forms identity</param>
        public ActivityActionButtonControl(FormIdentity formIdentity) 
            : base(formIdentity, FormControlType.ActivityActionButton)
        {
            // Runs after the base constructor, so Initialize's ControlType assignment comes last
            // and wins.
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the button text
        /// </summary>
        [DataMember(Name = "Text")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets if the button should be resized to fit its text at runtime
        /// </summary>
        [DataMember(Name = "ResizeToFit")]
        public bool ResizeToFit { get; set; }

        /// <summary>
        /// Gets or sets the text alignment inside the button
        /// </summary>
        [DataMember(Name = "TextAlignment")]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the button text font
        /// </summary>
        [DataMember(Name = "Font")]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the image path to use when the button image is loaded from file
        /// </summary>
        [DataMember(Name = "ImagePath")]
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets if the button image is loaded from store instead of disk
        /// </summary>
        [DataMember(Name = "LoadFromStore")]
        public bool LoadFromStore { get; set; }
        
        /// <summary>
        /// Gets or sets the available functions of the activity action button
        /// </summary>
        [DataMember(Name = "ActivityActionButtonOptions")]
        public ActivityActionButtonOptions ActivityActionButtonOptions { get; set; }

        /// <summary>
        /// Gets or sets the session Id
        /// </summary>
        [DataMember(Name = "SessionId")]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the job Id
        /// </summary>
        [DataMember(Name = "JobId")]
        public MappedItem JobId { get; set; }

        /// <summary>
        /// Gets or sets the activity Id
        /// </summary>
        [DataMember(Name = "NodeId")]
        public MappedItem NodeId { get; set; }

        /// <summary>
        /// Gets or sets the required EPC
        /// </summary>
        [DataMember(Name = "Epc")]
        public MappedItem Epc { get; set; }
        /// <summary>
        /// Gets or sets if the control is visible
        /// </summary>
        [DataMember(Name = "Visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets if the button is a primary button
        /// </summary>
        [DataMember(Name = "IsPrimaryButton")]
        public bool IsPrimaryButton { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates all the events on button control
        /// </summary>
        public override void CreateEvents()
        {
            // The button adds no events of its own, only those created by the base class.
            base.CreateEvents();
        }

        /// <summary>
        /// Gets all of the session variables that are used in the control
        /// </summary>
        /// <param name="sessionVariables">The session variables used in the control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            //validation
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            //create the collection
            sessionVariables = new StringCollection();

            //check session
            if (SessionId != null && SessionId.Source == ParameterSource.Session)
            {
                // Names are listed in the order session, job, node, EPC, and only when the item's
                // source is Session.
                sessionVariables.Add(SessionId.Name);
            }

            //check the job Id
            if (JobId != null && JobId.Source == ParameterSource.Session && JobId.Name != null)
            {
                // A null item, or one without a name, is skipped, so no null entries are added for
                // the job, node or EPC.
                sessionVariables.Add(JobId.Name);
            }

            //check the node Id
            if (NodeId != null && NodeId.Source == ParameterSource.Session && NodeId.Name != null)
            {
                sessionVariables.Add(NodeId.Name);
            }

            //check the epc
            if (Epc != null && Epc.Source == ParameterSource.Session && Epc.Name != null)
            {
                sessionVariables.Add(Epc.Name);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the class and sets its default values
        /// </summary>
        private void Initialize()
        {
            // The options are always replaced with a new instance whose buttons are all shown.
            // Saved options in the stream then overwrite it during deserialization.
            ActivityActionButtonOptions = new ActivityActionButtonOptions();
            ControlType = FormControlType.ActivityActionButton;

        }
        #endregion

        /// <summary>
        /// Constructors are skipped by DataContractSerializer. This restores the options and
        /// ControlType before the stream is applied, so old data without options still gets all
        /// buttons shown.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) => Initialize();
    }
}
