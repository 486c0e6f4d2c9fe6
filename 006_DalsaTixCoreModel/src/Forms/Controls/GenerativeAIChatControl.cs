namespace DalsaTix.Core.Model.Forms.Controls
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Constants;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Integration.AI;
	using DalsaTix.Core.Model.Variables;
	using System.Linq;

    /// <summary>
    /// Control which displays text from a Generative AI engine, and allows the user to enter a text prompt to engage the AI engine.
    /// </summary>
    [DataContract]
	public class GenerativeAIChatControl : FormControl
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the GenerativeAIChatControl class.
		/// </summary>
		public GenerativeAIChatControl()
			: base()
		{
			// Both constructors call Initialize, so AIRagSettings,
			// AIChatControlTextSettings and MCPServerIDs are never null after construction.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the GenerativeAIChatControl class.
		/// </summary>
		/// <param name="formIdentity">Form identity.</param>
		public GenerativeAIChatControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.GenerativeAIChat)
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
		/// Gets or sets the header title of the runtime GenerativeAI chatbox.
		/// </summary>
		[DataMember]
		public string HeaderLabel { get; set; }

		/// <summary>
		/// Gets or sets the name of the AIProviderName.
		/// </summary>
		[DataMember]
		public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets the RenditionContentSource.
        /// </summary>
        [DataMember]
        public MappedItem DocumentSource { get; set; }

        /// <summary>
        /// Gets or sets the Document File Type.
        /// </summary>
        [DataMember]
		public DocumentFileType DocumentFileType { get; set; }

        /// <summary>
        /// Gets or sets the source format.
        /// </summary>
        [DataMember]
		public AISourceFormatType SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the model should remember previous answers
        /// and user prompts as a conversation. 
        /// </summary>
        [DataMember]
		public bool PersistConversation { get; set; }

        /// <summary>
        /// Gets or sets whether AI response should follow a given prompt/response profile.
        /// </summary>
        [DataMember]
		public bool UseResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets the AI response profile.
        /// </summary>
        [DataMember]
		public MappedItem ResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets whether AI runs with a seed number that was specified statically.
        /// </summary>
        [DataMember]
		public bool UseSeed { get; set; }

        /// <summary>
        /// Gets or sets the AI response seed.
        /// </summary>
        [DataMember]
		public MappedItem Seed { get; set; }

        /// <summary>
        /// Gets or sets whether the AI chat will call RAG or not.
        /// </summary>
        [DataMember]
		public AISearchType SearchType { get; set; }

        /// <summary>
        /// Gets or sets RAG settings.
        /// </summary>
        [DataMember]
		public AIChatControlRagSettings AIRagSettings { get; set; }

        /// <summary>
        /// Gets or sets the case input data.
        /// </summary>
        [DataMember]
		public CaseInputData CaseInputData { get; set; }

        /// <summary>
        /// Gets or sets AIChatControlTextSettings.
        /// </summary>
		[DataMember]
		public AIChatControlTextSettings AIChatControlTextSettings { get; set; }

        /// <summary>
        /// Gets or sets agent InputVariables.
        /// </summary>
        [DataMember]
		public VariableMappedItemCollection AgentInputVariables { get; set; }
		
        /// <summary>
        /// Gets or sets agent OutputVariables.
        /// </summary>
		[DataMember]
		public VariableMappedItemCollection AgentOutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the response formatting option. 
        /// </summary>
		[DataMember(IsRequired =false)]
		public AIResponseFormatting ResponseFormatting { get; set; }

        /// <summary>
        /// Gets or sets the dynamic seed.
        /// </summary>
		[DataMember]
		public MappedItem UseSeedDynamic { get; set; }

        /// <summary>
        /// Gets or sets audit conversation.
        /// </summary>
		[DataMember]
		public bool AuditConversation { get; set; }


        /// <summary>
		/// Gets or sets whether MCP Servers to be used.
		/// </summary>

		[DataMember]
		public bool UseMCPServers { get; set; }

		/// <summary>
		/// Gets or sets the MCP Servers to be used.
		/// </summary>

		[DataMember]
		public StringCollection MCPServerIDs { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Creates the Form Events for current control.
		/// Here we will set all the events wired to the controls.
		/// This method should be called when we create a new FormControl.
		/// </summary>
		public override void CreateEvents()
		{
			// Base events come first; the four chat events are appended after them in a fixed
			// order.
			base.CreateEvents();

			// ResponseReturned event.
			var responseReturnedEvent = new FormEvent
			{
				Actions = new FormActionSummaryCollection(),
				EventType = FormEventType.ResponseReturned
			};
			// Each event starts with an empty action list so designers can attach actions without
			// a null check.
			this.FormControlEvents.Add(responseReturnedEvent);

			// DocumentClicked event.
			var documentClickedEvent = new FormEvent
			{
				Actions = new FormActionSummaryCollection(),
				EventType = FormEventType.DocumentClicked
			};
			this.FormControlEvents.Add(documentClickedEvent);

			// ResetChat event. 
			var resetChatEvent = new FormEvent
			{
				Actions = new FormActionSummaryCollection(),
				EventType = FormEventType.ResetChat
			};
			this.FormControlEvents.Add(resetChatEvent);

			// PromptEntered event.
			var promptEvent = new FormEvent
			{
				Actions = new FormActionSummaryCollection(),
				EventType = FormEventType.PromptEntered
			};
			this.FormControlEvents.Add(promptEvent);
		}

        /// <summary>
		/// Gets the SessionVariables, if SessionId or Seed or ResponseProfile property is set to FormSesstion.
		/// </summary>
		/// <param name="sessionVariables">Session Variables out parameter.</param>
		public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
		{
			ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

			// The incoming collection only has to be non-null; it is replaced, so results never
			// merge with earlier contents.
			sessionVariables = new StringCollection();

			// Like the mapped items below, SessionId is null-checked and may be unset.
			if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.SessionId.Name);
			}

			// Duplicate names are not filtered, so one session variable used by several properties
			// appears more than once.
			if (this.ResponseProfile != null && this.ResponseProfile.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.ResponseProfile.Name);
			}

			if (this.Seed != null && this.Seed.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.Seed.Name);
			}

			if (this.UseSeedDynamic != null && this.UseSeedDynamic.Source == ParameterSource.Session)
			{
				sessionVariables.Add(this.UseSeedDynamic.Name);
			}

			// RAG filters only count for built-in RAG; AIRagSettings is assumed non-null, which
			// holds after Initialize, which every constructor calls.
			if (this.SearchType == AISearchType.AIRag && this.AIRagSettings.RagFilters != null)
			{
				foreach (var ragFilter in this.AIRagSettings.RagFilters)
				{
					// A filter with a null Identifier throws here.
					if (ragFilter.Identifier.Source == ParameterSource.Session)
					{
						sessionVariables.Add(ragFilter.Identifier.Name);
					}
				}
			}
		}
		#endregion // Public Methods

		/// <summary>
		/// Initialize all the class properties.
		/// </summary>
		private void Initialize()
		{
			this.Visible = true;
			this.DocumentFileType = DocumentFileType.UnKnown;
			this.SourceFormat = AISourceFormatType.UnKnown;
			this.SearchType = AISearchType.None;
			// Created before deserialization so a stream without these members still leaves
			// non-null settings objects.
			this.AIRagSettings = new AIChatControlRagSettings();
			this.AIChatControlTextSettings = new AIChatControlTextSettings();
			this.UseMCPServers = false;
			// An empty list, not null, so code reading MCPServerIDs need not guard against null
			// when none are chosen.
			this.MCPServerIDs = new StringCollection();
		}

		/// <summary>
		/// Initializes the object when the OnDeserializing method is executed.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Needed because DataContractSerializer bypasses constructors; without it omitted
			// members would be null or zero.
			this.Initialize();
		}
	}
}
