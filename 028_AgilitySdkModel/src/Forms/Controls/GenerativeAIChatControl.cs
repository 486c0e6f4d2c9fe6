/*
 * Maps a generative AI chat form control between the SDK data-contract model and the core model,
 * in both directions. ConvertToCoreModel builds a new core control from the converted form
 * identity and lets the base class fill the members shared by all form controls. It then copies
 * each chat setting, converting nested items and turning short codes into core enum values.
 * ConvertFromCoreModel does the reverse after base conversion, and it only touches a nested member
 * when its core counterpart is non-null. Both constructors call Initialize, so the nested items
 * that ConvertFromCoreModel copies into already exist.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration.AI;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// GenerativeAIChatControl.
    /// </summary>
    [DataContract(Name = "GenerativeAIChatControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIChatControl : FormControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the GenerativeAIChatControl class.
        /// </summary>
        public GenerativeAIChatControl()
        {
            // Field initializers run before this body, so PersistConversation is already false
            // when Initialize creates the nested items used by ConvertFromCoreModel.
            Initialize();
        }

        /// <summary>
        /// Constructs a new instance of the GenerativeAIChatControl class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public GenerativeAIChatControl(FormIdentity formIdentity)
            : base(formIdentity, (short)96)
        {
            // Uses the same Initialize as the parameterless constructor, so both construction
            // paths start with the same nested members.
            Initialize();
        }
        #endregion

        #region Data contract members
        /// <summary>
        /// This member is used for XmlSerialization and DataContractSerialization purposes.
        /// </summary>
        [DataMember(Name = "Visible", Order = 0, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the session id related with the control instance.
        /// </summary>
        /// <value>The session id related with the control instance.</value>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// The header label
        /// </summary>
        [DataMember(Name = "HeaderLabel", Order = 2, IsRequired = false)]
        public string HeaderLabel { get; set; }

        /// <summary>
        /// Name of the AI provider
        /// </summary>
        [DataMember(Name = "ProviderName", Order = 3, IsRequired = false)]
        public string ProviderName { get; set; }


        /// <summary>
        /// The Document From which to create the Conversation
        /// </summary>
        [DataMember(Name = "DocumentSource", Order = 4, IsRequired = false)]
        public MappedItem DocumentSource { get; set; }


        /// <summary>
        /// The Document File Type
        /// </summary>
        [DataMember(Name = "DocumentFileType", Order = 5, IsRequired = false)]
        public short DocumentFileType { get; set; }


        /// <summary>
        /// The Document Source Format
        /// </summary>
        [DataMember(Name = "SourceFormat", Order = 6, IsRequired = false)]
        public short SourceFormat { get; set; }



        /// <summary>
        /// Persist the Conversation.
        /// Default value = false
        /// </summary>
        [DataMember(Name = "PersistConversation", Order = 7, IsRequired = false)]
        public bool PersistConversation { get; set; } = false;

        /// <summary>
        /// Use Response Profile
        /// </summary>
        [DataMember(Name = "UseResponseProfile", Order = 8, IsRequired = false)]
        public bool UseResponseProfile { get; set; }


        /// <summary>
        /// Response Profile
        /// </summary>
        [DataMember(Name = "ResponseProfile", Order = 9, IsRequired = false)]
        public MappedItem ResponseProfile { get; set; }


        /// <summary>
        /// Use Seed
        /// </summary>
        [DataMember(Name = "UseSeed", Order = 10, IsRequired = false)]
        public bool UseSeed { get; set; }


        /// <summary>
        /// Seed
        /// </summary>
        [DataMember(Name = "Seed", Order = 11, IsRequired = false)]
        public MappedItem Seed { get; set; }


        /// <summary>
        /// The search strategy to use
        /// </summary>
        [DataMember(Name = "SearchType", Order = 12, IsRequired = false)]
        public short SearchType { get; set; }


        /// <summary>
        /// Rag Settings
        /// </summary>
        [DataMember(Name = "AIRagSettings", Order = 13, IsRequired = false)]
        public AIChatControlRagSettings AIRagSettings { get; set; }

        /// <summary>
        /// Case Input Data
        /// </summary>
        [DataMember(Name = "CaseInputData", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.Integration.AI.CaseInputData CaseInputData { get; set; }

        /// <summary>
        /// Text Settings
        /// </summary>
        [DataMember(Name = "AIChatControlTextSettings", Order = 15, IsRequired = false)]
        public AIChatControlTextSettings AIChatControlTextSettings { get; set; }

        /// <summary>
        /// The control input values required for the agent
        /// </summary>
        [DataMember(Name = "AgentInputVariables", Order = 16, IsRequired = false)]
        public VariableMappedItemCollection AgentInputVariables { get; set; }

        /// <summary>
        /// The control output variables returned from the agent
        /// </summary>
        [DataMember(Name = "AgentOutputVariables", Order = 17, IsRequired = false)]
        public VariableMappedItemCollection AgentOutputVariables { get; set; }

        /// <summary>
        /// Determines importance of formatting in response 
        /// </summary>
        [DataMember(Name = "ResponseFormatting", Order = 18, IsRequired = false)]
        public short ResponseFormatting { get; set; }

        /// <summary>
        /// Dynamic Seed (Expression in gui)
        /// </summary>
        [DataMember(Name = "UseSeedDynamic", Order = 19, IsRequired = false)]
        public MappedItem UseSeedDynamic { get; set; }

        /// <summary>
        /// Defines if conversation should be audited, to be used in conjunction with Persist Conversation.
        /// </summary>
        [DataMember(Name = "AuditConversation", Order = 20, IsRequired = false)]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// Use MCP Servers
        /// </summary>
        [DataMember(Name = "UseMCPServers", Order = 21, IsRequired = false)]
        public bool UseMCPServers { get; set; }

        /// <summary>
        /// List of MCP Servers
        /// </summary>
        [DataMember(Name = "MCPServerIDs", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection MCPServerIDs { get; set; }


        #endregion

        #region Public methods

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core object receives the converted form identity at construction; FormIdentity
            // is dereferenced here, so it must be set before conversion.
            DalsaTix.Core.Model.Forms.Controls.GenerativeAIChatControl coreModelObject
                = new DalsaTix.Core.Model.Forms.Controls.GenerativeAIChatControl(FormIdentity.ConvertToCoreModel());

            // The base overload fills the common control members on this object; its result is
            // cast back because the chat-specific members below are set on the same instance.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.GenerativeAIChatControl)ConvertToCoreModel(coreModelObject);

            // A null SDK item is skipped, leaving the core member at whatever the core constructor
            // gave it.
            if (SessionId != null)
            {
                coreModelObject.SessionId = SessionId.ConvertToCoreModel();
            }

            coreModelObject.Visible = Visible;
            coreModelObject.HeaderLabel = HeaderLabel;
            coreModelObject.ProviderName = ProviderName;

            if (DocumentSource != null)
            {
                coreModelObject.DocumentSource = DocumentSource.ConvertToCoreModel();
            }
            // Casting a short to an enum does no range check, so a code with no named member, for
            // example 250, passes through unchanged; the same holds for SourceFormat, SearchType
            // and ResponseFormatting.
            coreModelObject.DocumentFileType = (DalsaTix.Core.Model.Enumerations.DocumentFileType)DocumentFileType;
            coreModelObject.SourceFormat = (DalsaTix.Core.Model.Enumerations.AISourceFormatType)SourceFormat;
            // PersistConversation and AuditConversation are copied as separate flags; nothing here
            // ties auditing to persistence.
            coreModelObject.PersistConversation = PersistConversation;
            coreModelObject.UseResponseProfile = UseResponseProfile;

            if (ResponseProfile != null)
            {
                coreModelObject.ResponseProfile = ResponseProfile.ConvertToCoreModel();
            }
            // UseSeed is copied whether or not Seed is null, so the flag and the seed item travel
            // independently.
            coreModelObject.UseSeed = UseSeed;
            if (Seed != null)
            {
                coreModelObject.Seed = Seed.ConvertToCoreModel();
            }
            if (UseSeedDynamic != null)
            {
                coreModelObject.UseSeedDynamic = UseSeedDynamic.ConvertToCoreModel();
            }

            coreModelObject.SearchType = (DalsaTix.Core.Model.Enumerations.AISearchType)SearchType;

            // Initialize sets up AIRagSettings for constructed instances; a deserialized instance
            // may carry none.
            if (AIRagSettings != null)
            {
                coreModelObject.AIRagSettings = AIRagSettings.ConvertToCoreModel();
            }
            if (CaseInputData != null)
            {
                coreModelObject.CaseInputData = new DalsaTix.Core.Model.Integration.AI.CaseInputData();
                coreModelObject.CaseInputData = CaseInputData.ConvertToCoreModel();
            }
            if (AIChatControlTextSettings != null)
            {
                coreModelObject.AIChatControlTextSettings = AIChatControlTextSettings.ConvertToCoreModel();
            }
            // A fresh core collection is created first, and the SDK collection then fills it
            // through ConvertCollectionToCoreModel.
            if (AgentInputVariables != null)
            {
                coreModelObject.AgentInputVariables = new DalsaTix.Core.Model.Forms.Controls.VariableMappedItemCollection();
                AgentInputVariables.ConvertCollectionToCoreModel(coreModelObject.AgentInputVariables);
            }

            if (AgentOutputVariables != null)
            {
                coreModelObject.AgentOutputVariables = new DalsaTix.Core.Model.Forms.Controls.VariableMappedItemCollection();
                AgentOutputVariables.ConvertCollectionToCoreModel(coreModelObject.AgentOutputVariables);
            }

            coreModelObject.ResponseFormatting = (DalsaTix.Core.Model.Enumerations.AIResponseFormatting)ResponseFormatting;

            coreModelObject.AuditConversation = AuditConversation;

            // The flag is copied independently of MCPServerIDs; it can be true while the ID list
            // is null, in which case no list is sent.
            coreModelObject.UseMCPServers = UseMCPServers;

            // Only a non-null list is carried over; a new core StringCollection is created and
            // AddRange fills it from the SDK IDs, so the two objects never hold the same
            // collection instance.
            if (MCPServerIDs != null)
            {
                coreModelObject.MCPServerIDs = new DalsaTix.Core.Model.StringCollection();
                coreModelObject.MCPServerIDs.AddRange(MCPServerIDs);
            }

            // Members skipped for being null keep the core object's own defaults in the returned
            // control.
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Callers must pass a core GenerativeAIChatControl: the as cast below gives null for
            // any other control type, and its members are then read without a further check.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.GenerativeAIChatControl coreObject = coreModelObject as DalsaTix.Core.Model.Forms.Controls.GenerativeAIChatControl;

            // Base members are converted first from the original argument; the chat-specific
            // members follow.
            base.ConvertFromCoreModel(coreModelObject);

            // Copies into the SessionId instance created by Initialize rather than replacing it;
            // when the core SessionId is null, the SDK value is left as it was.
            if (coreObject.SessionId != null)
            {
                SessionId.ConvertFromCoreModel(coreObject.SessionId);
            }

            Visible = coreObject.Visible;
            HeaderLabel = coreObject.HeaderLabel;
            ProviderName = coreObject.ProviderName;

            // DocumentSource, ResponseProfile, Seed, UseSeedDynamic and AIRagSettings follow the
            // same copy-into-existing pattern, which relies on Initialize having created each of
            // them.
            if (coreObject.DocumentSource != null)
            {
                DocumentSource.ConvertFromCoreModel(coreObject.DocumentSource);
            }
            // The enum-to-short cast keeps the numeric code, so a round trip through
            // ConvertToCoreModel restores the same enum value.
            DocumentFileType = (short)coreObject.DocumentFileType;
            SourceFormat = (short)coreObject.SourceFormat;
            PersistConversation = coreObject.PersistConversation;
            UseResponseProfile = coreObject.UseResponseProfile;

            if (coreObject.ResponseProfile != null)
            {
                ResponseProfile.ConvertFromCoreModel(coreObject.ResponseProfile);
            }
            UseSeed = coreObject.UseSeed;

            if (coreObject.Seed != null)
            {
                Seed.ConvertFromCoreModel(coreObject.Seed);
            }
            if (coreObject.UseSeedDynamic != null)
            {
                UseSeedDynamic.ConvertFromCoreModel(coreObject.UseSeedDynamic);
            }

            SearchType = (short)coreObject.SearchType;

            if (coreObject.AIRagSettings != null)
            {
                AIRagSettings.ConvertFromCoreModel(coreObject.AIRagSettings);
            }
            // Unlike the items above, this member and the four after it are replaced with new
            // instances rather than copied into, because Initialize does not create them; a null
            // core value leaves the SDK member untouched, possibly still null.
            if (coreObject.CaseInputData != null)
            {
                CaseInputData = new Sdk.Model.Integration.AI.CaseInputData();
                CaseInputData.ConvertFromCoreModel(coreObject.CaseInputData);
            }
            if (coreObject.AIChatControlTextSettings != null)
            {
                AIChatControlTextSettings = new AIChatControlTextSettings();
                AIChatControlTextSettings.ConvertFromCoreModel(coreObject.AIChatControlTextSettings);
            }
            // Each variable collection is rebuilt from the core one, so any SDK entries present
            // before the call are discarded rather than merged.
            if (coreObject.AgentInputVariables != null)
            {
                AgentInputVariables = new VariableMappedItemCollection();
                AgentInputVariables.ConvertFromCoreModel(coreObject.AgentInputVariables);
            }
            if (coreObject.AgentOutputVariables != null)
            {
                AgentOutputVariables = new VariableMappedItemCollection();
                AgentOutputVariables.ConvertFromCoreModel(coreObject.AgentOutputVariables);
            }

            ResponseFormatting = (short)coreObject.ResponseFormatting;

            AuditConversation = coreObject.AuditConversation;

            UseMCPServers = coreObject.UseMCPServers;

            // The ID list is rebuilt from the core list on every call, so earlier SDK IDs are
            // dropped, not combined with the new ones.
            if (coreObject.MCPServerIDs != null)
            {
                MCPServerIDs = new Sdk.Model.Server.StringCollection();
                MCPServerIDs.AddRange(coreObject.MCPServerIDs);
            }
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // Only defers to the base class; this control adds no events of its own.
            base.CreateEvents();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Initialises the control
        /// </summary>
        private void Initialize()
        {
            // Visible starts as true, so a newly built control is shown unless a conversion or
            // caller sets it otherwise.
            Visible = true;
            // SessionId, DocumentSource, ResponseProfile, Seed, UseSeedDynamic and AIRagSettings
            // are created here because ConvertFromCoreModel copies into these instances instead of
            // assigning new ones; removing one would leave that copy without a target.
            SessionId = new MappedItem();
            DocumentSource = new MappedItem();
            ResponseProfile = new MappedItem();
            Seed = new MappedItem();
            UseSeedDynamic = new MappedItem();
            AIRagSettings = new AIChatControlRagSettings();
            // MCP servers stay off until a caller or a core conversion turns them on.
            UseMCPServers = false;
        }
        #endregion
    }
}
