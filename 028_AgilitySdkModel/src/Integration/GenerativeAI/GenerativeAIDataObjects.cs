/*
 * Defines the SDK-side data contracts for generative AI features and maps each one to and from its
 * core model counterpart: provider summaries and settings, chunking settings, prompt inputs, and
 * generated lookups, decision tables and data models. Each class combines DataContract
 * serialization with an ICoreModelConvertible implementation. ConvertToCoreModel builds a fresh
 * core object from the SDK members, and ConvertFromCoreModel copies a core object into the current
 * instance. Enumerated values travel as short on the wire and are cast to and from the core
 * enumerations. Nested objects are converted through their own conversion methods, mostly only
 * when the source reference is non-null, while the three Generated classes gate their payload on
 * Status being Success.
 */
namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Integration.AI;
    using Agility.Sdk.Model.Integration.RagAI;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Lookups;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Variables;
    using Enumerations = DalsaTix.Core.Model.Enumerations;
    using SdkDataModel = Agility.Sdk.Model.Server.DataModel;

    /// <summary>
    /// Wire form of a provider summary. ExtensionData, required by IExtensibleDataObject, holds
    /// elements the DataContractSerializer does not recognise, so they survive a read-modify-write
    /// round trip.
    /// </summary>
    [DataContract(Name = "AIProviderSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProviderSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummary>
    {
        /// <summary>
        /// Order fixes the element sequence in the serialized message. IsRequired = false lets a
        /// message omit the element, which leaves the property at its default (null, 0 or false).
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 0, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Carried as short. Both conversions cast it to and from Enumerations.AIProviderType, and
        /// a C# enum cast does no range check, so a number with no matching member passes through
        /// unchanged.
        /// </summary>
        [DataMember(Name = "AIProviderType", Order = 1, IsRequired = false)]
        public short AIProviderType { get; set; }

        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public AIProviderIdentity Identity { get; set; }

        [DataMember(Name = "UseForCoPilot", Order = 3, IsRequired = false)]
        public bool UseForCoPilot { get; set; }

        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember(Name = "LastModified", Order = 5, IsRequired = false)]
        public DateTime LastModified { get; set; }

        [DataMember(Name = "UseForExtraction", Order = 6, IsRequired = false)]
        public bool UseForExtraction { get; set; }

        [DataMember(Name = "UseForClassification", Order = 7, IsRequired = false)]
        public bool UseForClassification { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummary ConvertToCoreModel()
        {
            // A new core object is built on every call, so later changes to the result do not
            // write back to this instance. Identity and LastModifiedBy are converted only when
            // set; otherwise the core object keeps what its own constructor gave them.
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummary();
            coreModelObject.DisplayName = DisplayName;
            coreModelObject.AIProviderType = (Enumerations.AIProviderType)AIProviderType;
            if (Identity != null)
            {
                coreModelObject.Identity = Identity.ConvertToCoreModel();
            }

            coreModelObject.UseForCoPilot = UseForCoPilot;

            if (LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            }

            coreModelObject.UseForExtraction = UseForExtraction;
            coreModelObject.LastModified = LastModified;
            coreModelObject.UseForClassification = UseForClassification;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummary coreModelObject)
        {
            // The argument is checked before any member is read, because every following line
            // dereferences coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DisplayName = coreModelObject.DisplayName;
            this.AIProviderType = (short)coreModelObject.AIProviderType;

            // An existing Identity instance is reused and one is created only when absent, so an
            // object already attached here is updated in place rather than replaced.
            // coreModelObject.Identity is passed on as it is, null included.
            if (this.Identity == null)
            {
                this.Identity = new AIProviderIdentity();
            }

            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.UseForCoPilot = coreModelObject.UseForCoPilot;

            // Same reuse pattern as Identity: an existing ResourceIdentity is overwritten in
            // place.
            if (this.LastModifiedBy == null)
            {
                this.LastModifiedBy = new ResourceIdentity();
            }

            this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);

            this.LastModified = coreModelObject.LastModified;
            this.UseForExtraction = coreModelObject.UseForExtraction;
            this.UseForClassification = coreModelObject.UseForClassification;
        }
    }

    /// <summary>
    /// Collection contract for summaries. Per-item conversion comes from BaseCollection, whose type
    /// arguments pair each SDK item with its core type.
    /// </summary>
    [CollectionDataContract(Name = "AIProviderSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProviderSummaryCollection : BaseCollection<AIProviderSummary, DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSummary>
    {
    }

    /// <summary>
    /// Carries only a MimeTypeChunkingConfiguration, converted through that type's own methods.
    /// </summary>
    [DataContract(Name = "AIRagSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIRagSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.AI.AIRagSettings>
    {
        /// <summary>
        /// An empty DataMember attribute serializes under the property name, with default order and
        /// IsRequired false.
        /// </summary>
        [DataMember()]
        public MimeTypeChunkingConfiguration MimeTypeChunkingConfiguration { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.AI.AIRagSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.AI.AIRagSettings();
            // When no chunking configuration is set, the core object's own value is left as
            // constructed.
            if (this.MimeTypeChunkingConfiguration != null)
            {
                coreModelObject.MimeTypeChunkingConfiguration = this.MimeTypeChunkingConfiguration.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.AI.AIRagSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core configuration leaves this instance's current value untouched rather than
            // clearing it, so a reused instance can keep a configuration from an earlier
            // conversion. A non-null one always replaces it with a fresh object.
            if (coreModelObject.MimeTypeChunkingConfiguration != null)
            {
                this.MimeTypeChunkingConfiguration = new MimeTypeChunkingConfiguration();
                this.MimeTypeChunkingConfiguration.ConvertFromCoreModel(coreModelObject.MimeTypeChunkingConfiguration);
            }
        }
    }

    /// <summary>
    /// Inputs for requesting a generative AI result. Every member is a plain string or flag, so
    /// neither conversion needs nested calls.
    /// </summary>
    [DataContract(Name = "GenerativeAIResultInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIResultInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIResultInputs>
    {
        /// <summary>
        /// The DataContractSerializer does not run constructors when deserializing, so these
        /// defaults apply only to instances built in code. A deserialized message that omits
        /// WebsiteUrl yields null, not the empty string. PromptText gets no default here and starts
        /// as null.
        /// </summary>
        public GenerativeAIResultInputs()
        {
            ResultId = string.Empty;
            UseDashboardInsights = false;
            WebsiteUrl = string.Empty;
        }

        [DataMember(Name = "ResultId", Order = 0, IsRequired = false)]
        public string ResultId { get; set; }

        [DataMember(Name = "UseDashboardInsights", Order = 1, IsRequired = false)]
        public bool UseDashboardInsights { get; set; }

        /// <summary>
        /// Kept as a string rather than a Uri, so no URL format is checked at this level.
        /// </summary>
        [DataMember(Name = "WebsiteUrl", Order = 2, IsRequired = false)]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string WebsiteUrl { get; set; }

        [DataMember(Name = "PromptText", Order = 3, IsRequired = false)]
        public string PromptText { get; set; }

        [DataMember(Name = "AuditConversation", Order = 4, IsRequired = false)]
        public bool AuditConversation { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Copies all five members one to one. Strings are shared by reference, which is harmless
        /// because strings are immutable.
        /// </summary>
        public DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIResultInputs ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIResultInputs
            {
                ResultId = this.ResultId,
                UseDashboardInsights = this.UseDashboardInsights,
                WebsiteUrl = this.WebsiteUrl,
                PromptText = this.PromptText,
                AuditConversation = this.AuditConversation
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIResultInputs coreModelObject)
        {
            // A null argument is ignored and leaves the instance unchanged, whereas most
            // ConvertFromCoreModel methods in this namespace check it with ArgumentValidator
            // first.
            if (coreModelObject != null)
            {
                this.ResultId = coreModelObject.ResultId;
                this.UseDashboardInsights = coreModelObject.UseDashboardInsights;
                this.WebsiteUrl = coreModelObject.WebsiteUrl;
                this.PromptText = coreModelObject.PromptText;
                this.AuditConversation = coreModelObject.AuditConversation;
            }
        }
    }

    /// <summary>
    /// Provider settings for this provider type. It derives from AIProviderSettings, overrides both
    /// conversions, and leaves the shared members to the base class.
    /// </summary>
    [DataContract(Name = "TungstenAIProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TungstenAIProviderSettings : AIProviderSettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings>
    {
        [DataMember(Name = "TokenLimit", Order = 0, IsRequired = false)]
        public int TokenLimit { get; set; }

        [DataMember(Name = "Temperatures", Order = 1, IsRequired = false)]
        public AITemperatureCollection Temperatures { get; set; }

        /// <summary>
        /// Timeout and the retry and vision values below are short on the wire. Because DataMember
        /// gives no Name, they serialize under their property names.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public short Timeout { get; set; }

        [DataMember(IsRequired = false, Order = 3)]
        public short RetryCount { get; set; }

        [DataMember(IsRequired = false, Order = 4)]
        public short VisionTimeout { get; set; }

        [DataMember(IsRequired = false, Order = 5)]
        public short VisionRetryCount { get; set; }

        [DataMember(Name = "Url", Order = 6, IsRequired = false)]
        public string Url { get; set; }

        public override DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel()
        {
            // The core object is created as the derived Tungsten core type, though typed as the
            // base, so that the ConvertToCoreModel overload taking a core object can fill the
            // shared members and the cast back to the derived type can succeed.
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings();

            DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings aiProviderSettings =
                new DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings();

            // The explicit cast throws InvalidCastException if that overload returns anything
            // other than a TungstenAIProviderSettings. It therefore relies on the overload
            // returning the object it was given, or another object of the same type.
            aiProviderSettings = (DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings)this.ConvertToCoreModel(coreModelObject);

            aiProviderSettings.TokenLimit = TokenLimit;

            // The core object's existing Temperatures collection is filled rather than a new one
            // assigned. When the SDK side is null, that collection stays as the core constructor
            // left it.
            if (Temperatures != null)
            {
                Temperatures.ConvertCollectionToCoreModel(aiProviderSettings.Temperatures);
            }

            aiProviderSettings.Timeout = Timeout;
            aiProviderSettings.RetryCount = RetryCount;
            aiProviderSettings.VisionTimeout = VisionTimeout;
            aiProviderSettings.VisionRetryCount = VisionRetryCount;
            return aiProviderSettings;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            // The argument is checked before the base class copies the shared members, and then
            // cast with as to read the derived ones. For a core object of any other
            // AIProviderSettings type, the as cast yields null and the reads below throw
            // NullReferenceException, so callers must pass the Tungsten core type.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);

            DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings tungstenAIProviderSettings =
                coreModelObject as DalsaTix.Core.Model.Integration.GenerativeAI.TungstenAIProviderSettings;

            TokenLimit = tungstenAIProviderSettings.TokenLimit;

            // A null core collection leaves any existing Temperatures untouched; otherwise a new
            // collection replaces it.
            if (tungstenAIProviderSettings.Temperatures != null)
            {
                Temperatures = new AITemperatureCollection();
                Temperatures.ConvertFromCoreModel(tungstenAIProviderSettings.Temperatures);
            }

            Timeout = tungstenAIProviderSettings.Timeout;
            RetryCount = tungstenAIProviderSettings.RetryCount;
            VisionTimeout = tungstenAIProviderSettings.VisionTimeout;
            VisionRetryCount = tungstenAIProviderSettings.VisionRetryCount;
            Url = tungstenAIProviderSettings.Url;
        }
    }

    /// <summary>
    /// Result of generating a lookup: a status, the raw JSON text and an error message, with the
    /// converted Lookup carried only on success.
    /// </summary>
    [DataContract(Name = "GeneratedLookup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedLookup : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedLookup>
    {
        [DataMember(Name = "Lookup", Order = 0, IsRequired = false)]
        public Lookup Lookup { get; set; }

        /// <summary>
        /// Holds a GeneratedItemStatus value as short. Only Success causes Lookup to be converted,
        /// in either direction.
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status { get; set; }

        [DataMember(Name = "LookupJSON", Order = 2, IsRequired = false)]
        public string LookupJSON { get; set; }

        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedLookup ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedLookup();

            // Lookup is converted only when Status equals Success, so for any other status the
            // core object gets no Lookup even if one is set here. On Success, Lookup must be
            // non-null because it is dereferenced without a check. Status, LookupJSON and
            // ErrorMessage are copied whatever the status.
            if (this.Status == (short)Enumerations.GeneratedItemStatus.Success)
            {
                coreModelObject.Lookup = this.Lookup.ConvertToCoreModel();
            }

            coreModelObject.Status = (Enumerations.GeneratedItemStatus)this.Status;
            coreModelObject.LookupJSON = this.LookupJSON;
            coreModelObject.ErrorMessage = this.ErrorMessage;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedLookup coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // For a status other than Success, this.Lookup is not reset. A reused instance
            // therefore keeps the Lookup from an earlier conversion while Status now reports a
            // different outcome.
            if (coreModelObject.Status == Enumerations.GeneratedItemStatus.Success)
            {
                this.Lookup = new Lookup();
                this.Lookup.ConvertFromCoreModel(coreModelObject.Lookup);
            }

            this.Status = (short)coreModelObject.Status;
            this.LookupJSON = coreModelObject.LookupJSON;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }
    }

    /// <summary>
    /// Same status-gated shape as GeneratedLookup, with a DecisionTable as the payload.
    /// </summary>
    [DataContract(Name = "GeneratedDecisionTable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedDecisionTable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDecisionTable>
    {
        [DataMember(Name = "DecisionTable", Order = 0, IsRequired = false)]
        public DecisionTable DecisionTable { get; set; }

        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status { get; set; }

        [DataMember(Name = "DecisionTableJSON", Order = 2, IsRequired = false)]
        public string DecisionTableJSON { get; set; }

        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDecisionTable ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDecisionTable();

            // A Success status requires DecisionTable to be set, because it is converted without a
            // null check. The JSON text and error message pass through for every status.
            if (this.Status == (short)Enumerations.GeneratedItemStatus.Success)
            {
                coreModelObject.DecisionTable = this.DecisionTable.ConvertToCoreModel();
            }

            coreModelObject.Status = (Enumerations.GeneratedItemStatus)this.Status;
            coreModelObject.DecisionTableJSON = this.DecisionTableJSON;
            coreModelObject.ErrorMessage = this.ErrorMessage;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDecisionTable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Only a Success status creates a new DecisionTable; other statuses leave any existing
            // one in place.
            if (coreModelObject.Status == Enumerations.GeneratedItemStatus.Success)
            {
                this.DecisionTable = new DecisionTable();
                this.DecisionTable.ConvertFromCoreModel(coreModelObject.DecisionTable);
            }

            this.Status = (short)coreModelObject.Status;
            this.DecisionTableJSON = coreModelObject.DecisionTableJSON;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }
    }

    /// <summary>
    /// Full input for a chat prompt. It carries the prompt text and provider name, an optional
    /// document or base64 image, earlier conversation turns, dashboard data, seeding options, case
    /// data, agent variables, response formatting and MCPServerIDs.
    /// </summary>
    [DataContract(Name = "GenerativeAIChatPromptInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIChatPromptInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIChatPromptInputs>
    {
        /// <summary>
        /// ConversationHistory is created here so that code building an instance can add messages
        /// without a null check. Deserialization skips this constructor, so a message lacking that
        /// element yields null, and both conversions guard for it. DashboardControlData,
        /// CaseInputData, AgentInputVariables and MCPServerIDs start as null.
        /// </summary>
        public GenerativeAIChatPromptInputs()
        {
            this.PromptText = string.Empty;
            this.AIProviderName = string.Empty;
            this.DocumentId = string.Empty;
            this.ImageBase64 = string.Empty;
            this.ConversationHistory = new AIGuidancePromptMessageCollection();
            this.UseDashboardInsights = false;
            this.WebsiteUrl = string.Empty;
        }

        [DataMember(Name = "PromptText", Order = 0, IsRequired = false)]
        public string PromptText { get; set; }

        [DataMember(Name = "AIProviderName", Order = 1, IsRequired = false)]
        public string AIProviderName { get; set; }

        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// DocumentFileType, SourceFormat and ResponseFormatting are enum values sent as short.
        /// Both conversions cast them without a range check.
        /// </summary>
        [DataMember(Name = "DocumentFileType", Order = 3, IsRequired = false)]
        public short DocumentFileType { get; set; }

        [DataMember(Name = "SourceFormat", Order = 4, IsRequired = false)]
        public short SourceFormat { get; set; }

        [DataMember(Name = "ConversationHistory", Order = 5, IsRequired = false)]
        public AIGuidancePromptMessageCollection ConversationHistory { get; set; }

        [DataMember(Name = "UseDashboardInsights", Order = 6, IsRequired = false)]
        public bool UseDashboardInsights { get; set; }

        [DataMember(Name = "DashboardControlData", Order = 7, IsRequired = false)]
        public StringCollection DashboardControlData { get; set; }

        [DataMember(Name = "ImageBase64", Order = 8, IsRequired = false)]
        public string ImageBase64 { get; set; }

        [DataMember(Name = "WebsiteUrl", Order = 9, IsRequired = false)]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string WebsiteUrl { get; set; }

        /// <summary>
        /// UseSeed, Seed and UseSeedDynamic are copied as three separate values; nothing here ties
        /// Seed to either flag.
        /// </summary>
        [DataMember(Name = "UseSeed", Order = 10, IsRequired = false)]
        public bool UseSeed { get; set; }

        [DataMember(Name = "Seed", Order = 11, IsRequired = false)]
        public int Seed { get; set; }

        [DataMember(Name = "CaseInputData", Order = 12, IsRequired = false)]
        public CaseInputData CaseInputData { get; set; }

        [DataMember(Name = "AgentInputVariables", Order = 13, IsRequired = false)]
        public VariableCollection AgentInputVariables { get; set; }

        [DataMember(Name = "ResponseFormatting", Order = 14, IsRequired = false)]
        public short ResponseFormatting { get; set; }

        [DataMember(Name = "UseSeedDynamic", Order = 15, IsRequired = false)]
        public bool UseSeedDynamic { get; set; }

        [DataMember(Name = "AuditConversation", Order = 16, IsRequired = false)]
        public bool AuditConversation { get; set; }

        [DataMember(Name = "MCPServerIDs", Order = 17, IsRequired = false)]
        public StringCollection MCPServerIDs { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIChatPromptInputs ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIChatPromptInputs();
            coreModelObject.PromptText = this.PromptText;
            coreModelObject.AIProviderName = this.AIProviderName;
            coreModelObject.DocumentId = this.DocumentId;
            coreModelObject.DocumentFileType = (Enumerations.DocumentFileType)this.DocumentFileType;
            coreModelObject.SourceFormat = (Enumerations.AISourceFormatType)this.SourceFormat;
            coreModelObject.ImageBase64 = this.ImageBase64;

            // ConversationHistory, AgentInputVariables, DashboardControlData and MCPServerIDs are
            // filled into the core object's own collections instead of being assigned. Those
            // collections on the new core object must therefore be non-null for these lines to
            // run. A null SDK collection leaves the core one as constructed.
            if (ConversationHistory != null)
            {
                ConversationHistory.ConvertCollectionToCoreModel(coreModelObject.ConversationHistory);
            }

            coreModelObject.UseDashboardInsights = UseDashboardInsights;

            if (DashboardControlData != null)
            {
                // Each string is added in order, so the core list keeps the same sequence as the
                // SDK list.
                foreach (var controlData in DashboardControlData)
                {
                    coreModelObject.DashboardControlData.Add(controlData);
                }
            }

            coreModelObject.WebsiteUrl = WebsiteUrl;
            coreModelObject.UseSeed = this.UseSeed;
            coreModelObject.Seed = this.Seed;
            coreModelObject.UseSeedDynamic = this.UseSeedDynamic;

            if (CaseInputData != null)
            {
                coreModelObject.CaseInputData = CaseInputData.ConvertToCoreModel();
            }

            if (AgentInputVariables != null)
            {
                AgentInputVariables.ConvertCollectionToCoreModel(coreModelObject.AgentInputVariables);
            }

            coreModelObject.ResponseFormatting = (Enumerations.AIResponseFormatting)this.ResponseFormatting;

            coreModelObject.AuditConversation = this.AuditConversation;

            if (MCPServerIDs != null)
            {
                // AddRange appends all IDs in their current order.
                coreModelObject.MCPServerIDs.AddRange(MCPServerIDs);
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIChatPromptInputs coreModelObject)
        {
            // As in GenerativeAIResultInputs, a null argument is ignored and the instance stays
            // unchanged.
            if (coreModelObject != null)
            {
                this.PromptText = coreModelObject.PromptText;
                this.AIProviderName = coreModelObject.AIProviderName;
                this.DocumentId = coreModelObject.DocumentId;
                this.DocumentFileType = (short)coreModelObject.DocumentFileType;
                this.SourceFormat = (short)coreModelObject.SourceFormat;
                this.ImageBase64 = coreModelObject.ImageBase64;

                // ConversationHistory, CaseInputData and AgentInputVariables are replaced with
                // fresh objects only when the core value is non-null. A null core value keeps
                // whatever this instance held, including the empty history from the constructor.
                if (coreModelObject.ConversationHistory != null)
                {
                    ConversationHistory = new AIGuidancePromptMessageCollection();
                    ConversationHistory.ConvertFromCoreModel(coreModelObject.ConversationHistory);
                }

                UseDashboardInsights = coreModelObject.UseDashboardInsights;

                // DashboardControlData is always replaced by a new collection, so earlier entries
                // are dropped. The loop reads coreModelObject.DashboardControlData without a null
                // check, so that collection has to be non-null.
                DashboardControlData = new StringCollection();
                foreach (var controlData in coreModelObject.DashboardControlData)
                {
                    DashboardControlData.Add(controlData);
                }

                this.WebsiteUrl = coreModelObject.WebsiteUrl;

                this.UseSeed = coreModelObject.UseSeed;
                this.Seed = coreModelObject.Seed;
                this.UseSeedDynamic = coreModelObject.UseSeedDynamic;

                if (coreModelObject.CaseInputData != null)
                {
                    CaseInputData = new CaseInputData();
                    CaseInputData.ConvertFromCoreModel(coreModelObject.CaseInputData);
                }

                if (coreModelObject.AgentInputVariables != null)
                {
                    AgentInputVariables = new VariableCollection();
                    AgentInputVariables.ConvertFromCoreModel(coreModelObject.AgentInputVariables);
                }

                this.ResponseFormatting = (short)coreModelObject.ResponseFormatting;

                this.AuditConversation = coreModelObject.AuditConversation;
                // Unlike DashboardControlData, MCPServerIDs is not cleared: an existing collection
                // is kept and the core IDs are appended to it. For example, converting a core
                // object with IDs a and b twice into the same instance leaves four entries: a, b,
                // a, b.
                if (coreModelObject.MCPServerIDs != null)
                {
                    if (MCPServerIDs == null)
                    {
                        MCPServerIDs = new StringCollection();
                    }

                    MCPServerIDs.AddRange(coreModelObject.MCPServerIDs);
                }
            }
        }
    }

    /// <summary>
    /// Same status-gated shape as GeneratedLookup, carrying a data model. SdkDataModel is the alias
    /// for the server DataModel type.
    /// </summary>
    [DataContract(Name = "GeneratedDataModel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedDataModel : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDataModel>
    {
        [DataMember(Name = "DataModel", Order = 0, IsRequired = false)]
        public SdkDataModel DataModel { get; set; }

        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status { get; set; }

        [DataMember(Name = "DataModelJSON", Order = 2, IsRequired = false)]
        public string DataModelJSON { get; set; }

        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDataModel ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDataModel();

            // A Success status requires DataModel to be set, because it is converted without a
            // null check.
            if (this.Status == (short)Enumerations.GeneratedItemStatus.Success)
            {
                coreModelObject.DataModel = this.DataModel.ConvertToCoreModel();
            }

            coreModelObject.Status = (Enumerations.GeneratedItemStatus)this.Status;
            coreModelObject.DataModelJSON = this.DataModelJSON;
            coreModelObject.ErrorMessage = this.ErrorMessage;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GeneratedDataModel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Other statuses leave any existing DataModel in place, while the status, JSON and
            // error message are overwritten.
            if (coreModelObject.Status == Enumerations.GeneratedItemStatus.Success)
            {
                this.DataModel = new SdkDataModel();
                this.DataModel.ConvertFromCoreModel(coreModelObject.DataModel);
            }

            this.Status = (short)coreModelObject.Status;
            this.DataModelJSON = coreModelObject.DataModelJSON;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }
    }
}
