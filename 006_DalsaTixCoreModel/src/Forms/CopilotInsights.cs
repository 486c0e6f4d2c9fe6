/*
 * Holds the serializable settings of a copilot insights form element: its type, header, form
 * events, dashboard and generative-AI chat settings, RAG and text settings, case input data, chat
 * layout and agent variable mappings. The constructor fills defaults through Initialize.
 * CreateEvents then adds the events the chosen type needs, and SetDefaultChatControlLayout
 * supplies a layout. Validate throws when any AI setting it checks is set, so calling it after
 * SetDefaultChatControlLayout throws.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Resources;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class CopilotInsights
    {
		/// <summary>
		/// Runs Initialize so Events and the settings objects exist before CreateEvents or Validate
		/// use them; Validate reads DashboardInsights and GenerativeAIInsights without a null
		/// check.
		/// </summary>
		public CopilotInsights()
		{
			Initialize();	
		}

		#region Serialization

		[DataMember]
		public string HeaderLabel { get; set; }

		[DataMember]
		public FormEventCollection Events { get; set; }

		[DataMember]
		public CopilotInsightsType CopilotInsightsType { get; set; }

		[DataMember]
		public FormDashboardInsights DashboardInsights { get; set; }

		[DataMember]
		public FormGenerativeAIInsights GenerativeAIInsights { get; set; }

		[DataMember]
		public AIChatControlRagSettings AIRagSettings { get; set; }

		[DataMember]
		public CaseInputData CaseInputData { get; set; }

		[DataMember]
		public CopilotInsightsChatControlLayout ChatControlLayout { get; set; }

		[DataMember]
		public AIChatControlTextSettings AIChatControlTextSettings { get; set; }

		[DataMember]
		public VariableMappedItemCollection AgentInputVariables { get; set; }

		[DataMember]
		public VariableMappedItemCollection AgentOutputVariables { get; set; }

		#endregion

		#region Misc

		/// <summary>
		/// None adds nothing. Any other type adds ResponseReturned, ResetChat and PromptEntered,
		/// each with an empty action list, and GenerativeAI also adds DocumentSelected, for four in
		/// all. Events is neither checked nor cleared first, so each call appends another set.
		/// </summary>
		public void CreateEvents()
		{
			if (this.CopilotInsightsType != CopilotInsightsType.None)
			{
				FormEvent formEvent = new FormEvent()
				{
					Actions = new FormActionSummaryCollection(),
					EventType = FormEventType.ResponseReturned
				};

				Events.Add(formEvent);

				FormEvent formEvent2 = new FormEvent()
				{
					Actions = new FormActionSummaryCollection(),
					EventType = FormEventType.ResetChat
				};

				Events.Add(formEvent2);

				FormEvent formEvent3 = new FormEvent()
				{
					Actions = new FormActionSummaryCollection(),
					EventType = FormEventType.PromptEntered
				};

				Events.Add(formEvent3);

				if(this.CopilotInsightsType == CopilotInsightsType.GenerativeAI)
                {
					FormEvent formEvent4 = new FormEvent()
					{
						Actions = new FormActionSummaryCollection(),
						EventType = FormEventType.DocumentSelected
					};

					Events.Add(formEvent4);
				}
			}
		}

		/// <summary>
		/// Replaces any existing layout with a new one: flow width, a 450 minimum width, 30 percent
		/// width and a height of 450.
		/// </summary>
		public void SetDefaultChatControlLayout()
		{
			this.ChatControlLayout = new CopilotInsightsChatControlLayout();
			this.ChatControlLayout.WidthMode = ControlWidthMode.Flow;
			this.ChatControlLayout.MinWidth = 450;
			this.ChatControlLayout.PercentageWidth = 30;
			this.ChatControlLayout.Height = 450;
		}

		/// <summary>
		/// Throws the UnsupportedAISettings user exception when any checked setting differs from
		/// its unset state. A fresh instance leaves CaseInputData and ChatControlLayout null, the
		/// flags false and the enums None. A null AIRagSettings short-circuits past its filter,
		/// index and configuration checks.
		/// </summary>
		public void Validate()
		{
			if (CaseInputData != null ||
				ChatControlLayout != null ||
				DashboardInsights.UseResponseProfile ||
				DashboardInsights.ResponseProfile != null ||
				DashboardInsights.PersistConversation ||
				DashboardInsights.UseSeed ||
				GenerativeAIInsights.UseResponseProfile ||
				GenerativeAIInsights.ResponseProfile != null ||
				GenerativeAIInsights.DocumentFileType != DocumentFileType.None ||
				GenerativeAIInsights.SourceFormatType != AISourceFormatType.None ||
				GenerativeAIInsights.PersistConversation ||
				GenerativeAIInsights.UseSeed ||
                (AIRagSettings != null && 
				 (AIRagSettings.RagFilters.Any() ||
				 AIRagSettings.AzureAISearchIndex != null ||
				 AIRagSettings.AIRagConfigurationId != null)))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.Forms_CopilotInsights_UnsupportedAISettings);
			}
		}

		/// <summary>
		/// CaseInputData, ChatControlLayout and both agent variable collections are left null here.
		/// </summary>
		private void Initialize()
		{
			CopilotInsightsType = CopilotInsightsType.None;
			HeaderLabel = string.Empty;
			Events = new FormEventCollection();
			DashboardInsights = new FormDashboardInsights();
			GenerativeAIInsights = new FormGenerativeAIInsights();
			AIRagSettings = new AIChatControlRagSettings();
			this.AIChatControlTextSettings = new AIChatControlTextSettings();
		}

		#endregion
	}

	/// <summary>
	/// Dashboard chat settings. CopilotInsights.Validate rejects them when PersistConversation,
	/// UseResponseProfile or UseSeed is true, or when ResponseProfile is set.
	/// </summary>
	[DataContract]
	public class FormDashboardInsights
	{
		public FormDashboardInsights()
		{
			Initialize();
		}

		#region Serialization

		[DataMember]
		public string ProviderName { get; set; }

		[DataMember]
		public bool PersistConversation { get; set; }

		[DataMember]
		public bool UseResponseProfile { get; set; }

		[DataMember]
		public MappedItem ResponseProfile { get; set; }

		[DataMember]
		public bool UseSeed { get; set; }

		[DataMember]
		public MappedItem Seed { get; set; }

		[DataMember]
		public MappedItem UseSeedDynamic { get; set; }

		[DataMember(IsRequired = false)]
		public AIResponseFormatting ResponseFormatting { get; set; }

		[DataMember]
		public bool AuditConversation { get; set; }

		#endregion

		#region Misc 

		/// <summary>
		/// ResponseProfile stays null, so a new instance passes the response-profile check in
		/// Validate.
		/// </summary>
		private void Initialize()
		{
			PersistConversation = false;
			UseResponseProfile = false;
			Seed = new MappedItem();
			UseSeedDynamic = new MappedItem();
		}

		#endregion
	}

	[DataContract]
	public class FormGenerativeAIInsights
	{
		public FormGenerativeAIInsights()
		{
			Initialize();
		}

		#region Serialization

		[DataMember]
		public string ProviderName { get; set; }

		[DataMember]
		public bool PersistConversation { get; set; }

		[DataMember]
		public bool UseResponseProfile { get; set; }

		[DataMember]
		public MappedItem ResponseProfile { get; set; }

		[DataMember]
		public bool UseSeed { get; set; }

		[DataMember]
		public MappedItem Seed { get; set; }

		[DataMember]
		public MappedItem UseSeedDynamic { get; set; }

		[DataMember]
		public MappedItem DocumentSource { get; set; }

		[DataMember]
		public DocumentFileType DocumentFileType { get; set; }

		[DataMember]
		public AISourceFormatType SourceFormatType { get; set; }

		[DataMember(IsRequired = false)]
		public AIResponseFormatting ResponseFormatting { get; set; }

		[DataMember]
		public bool AuditConversation { get; set; }

		[DataMember]
		public bool UseMCPServers { get; set; }

		[DataMember]
		public StringCollection MCPServerIDs { get; set; }

		#endregion

		#region Misc 

		/// <summary>
		/// Both enums start at None, which Validate treats as unset. Validate does not read the MCP
		/// fields or DocumentSource.
		/// </summary>
		private void Initialize()
		{
			PersistConversation = false;
			UseResponseProfile = false;
			Seed = new MappedItem();
			UseSeedDynamic = new MappedItem();
			DocumentSource = new MappedItem();
			DocumentFileType = DocumentFileType.None;
			SourceFormatType = AISourceFormatType.None;
			this.UseMCPServers = false;
			this.MCPServerIDs = new StringCollection();
		}

		#endregion
	}
}
