namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Constants;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Variables;

	/// <summary>
	/// Word Cloud Control
	/// </summary>
	[DataContract]
	public class WordCloudControl : FormControl
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the WordCloudControl class.
		/// </summary>
		public WordCloudControl()
			: base()
		{
			// Both constructors set the defaults through Initialize.
			this.Initialize();
		}

		/// <summary>	
		/// Initializes a new instance of the WordCloudControl class.
		/// </summary>
		/// <param name="formIdentity">Form identity.</param>
		public WordCloudControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.WordCloudControl)
		{
			this.Initialize();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether the control is Visible.
		/// </summary>
		[DataMember]
		public bool Visible { get; set; }

		/// <summary>
		/// Gets or sets SessionId MappedItem.
		/// </summary>
		[DataMember]
		public MappedItem SessionId { get; set; }

		/// <summary>
		/// Gets or sets the Perform KeyWord Analysis.
		/// </summary>
		[DataMember]
		public bool PerformKeyWordAnalysis { get; set; }

		/// <summary>
		/// Gets or sets the AI Provider Name.
		/// </summary>
		[DataMember]
		public string AIProviderName { get; set; }

        /// <summary>
        /// Gets or sets the Document Source.
        /// </summary>
        [DataMember]
        public MappedItem DocumentSource { get; set; }

		/// <summary>
		/// Gets or sets the Document Format.
		/// </summary>
		[DataMember]
		public WordCloudSourceFormat SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets the Key Words.
        /// </summary>
        [DataMember]
        public MappedItem KeywordSource { get; set; }

		/// <summary>
		/// Gets or sets the Font colour.
		/// </summary>
		[DataMember]
		public string FontBaseColour { get; set; }

		/// <summary>
		/// Gets or sets the Font.
		/// </summary>
		[DataMember]
		public string Font { get; set; }

		/// <summary>
		/// Gets or sets the Max Font Size.
		/// </summary>
		[DataMember]
		public int MaxFontSize { get; set; }

		/// <summary>
		/// Gets or sets the Min Font Size.
		/// </summary>
		[DataMember]
		public int MinFontSize { get; set; }
		#endregion

		#region Public methods

		/// <summary>
		/// Creates the Form Events for current control.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
		}

		/// <summary>
		/// Gets the SessionVariables, if SessionId property is set to FormSesstion.
		/// </summary>
		/// <param name="sessionVariables">Session Variables out parameter.</param>
		public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
		{
			// Rejects a null reference, yet the passed collection is then replaced, so its
			// contents are never used.
			ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

			sessionVariables = new StringCollection();

			// A control whose SessionId was never set contributes no session variable.
			if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.SessionId.Name);
			}
		}

		#endregion

		/// <summary>
		/// Initialize properties.
		/// </summary>
		private void Initialize()
		{
			this.Visible = true;
			this.PerformKeyWordAnalysis = true;
			// These defaults are applied before deserialization, so values in the stream overwrite
			// them and absent members keep them.
			this.SourceFormat = WordCloudSourceFormat.PlainText; // Plain text is default
		}

		/// <summary>
		/// Initializes the object when the OnDeserializing method is executed.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Constructors are skipped by DataContractSerializer, so defaults come from here for
			// loaded controls.
			this.Initialize();
		}
	}
}
