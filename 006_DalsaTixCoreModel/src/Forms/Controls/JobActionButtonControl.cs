using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Class that defines a Job Action button control
    /// </summary>
    [DataContract(Namespace = ServerConstants.TemplateNamespace)]
    public class JobActionButtonControl : FormControl
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor
        /// </summary>
        public JobActionButtonControl()
        {
            // Sets the job options and control type for a control built without an identity.
            Initialize();
        }

        /// <summary>
        /// Constructor including the forms identity
        /// </summary>
        /// <param name="formIdentity">The forms identity</param>
        public JobActionButtonControl(FormIdentity formIdentity) 
            : base(formIdentity, FormControlType.JobActionButton)
        {
            // Runs after the base constructor, so the ControlType set there is assigned again here
            // with the same value.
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
        /// Gets or sets the available functions when browsing a job
        /// </summary>
        [DataMember(Name = "JobActionButtonOptions")]
        public JobActionButtonOptions JobActionButtonOptions { get; set; }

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
            // The job button adds no events beyond those the base class creates.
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
                // Only Session-sourced items are reported, with the session first and then the
                // job.
                sessionVariables.Add(SessionId.Name);
            }

            //check the job Id
            if (JobId != null && JobId.Source == ParameterSource.Session)
            {
                // Unlike the activity button, JobId is reported without a check on its name.
                sessionVariables.Add(JobId.Name);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the class and sets its default values
        /// </summary>
        private void Initialize()
        {
            // A fresh options object is created on every construction and before deserialization,
            // so the options are never null unless the stream explicitly holds null.
            JobActionButtonOptions = new JobActionButtonOptions();
            ControlType = FormControlType.JobActionButton;

        }
        #endregion

        /// <summary>
        /// Runs Initialize before the serialized members are applied, because
        /// DataContractSerializer skips constructors.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) => Initialize();
    }
}
