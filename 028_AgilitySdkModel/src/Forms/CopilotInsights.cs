/*
 * Carries the settings of a copilot insights chat control as a serializable data contract and maps
 * them to and from the matching core model object. ConvertToCoreModel builds a new core object,
 * copies the header label and type, and hands each non-null nested part to that part's own
 * converter. ConvertFromCoreModel does the reverse into this instance: it rebuilds the SDK parts
 * the core object supplies and leaves the others as they were. Both methods go member by member
 * with no shared state, so they can be called in either order. A null member on one side is
 * skipped, never copied as null.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Integration.AI;
using System;
using System.Runtime.Serialization;
using CoreEnums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms
{
    using Core = DalsaTix.Core.Model.Forms;
    /// <summary>
    /// SDK class for Copilot Insights Chat Control
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CopilotInsights")]
    public class CopilotInsights : IExtensibleDataObject, ICoreModelConvertible<Core.CopilotInsights>
    {
        /// <summary>
        /// Gets or sets the Header label
        /// </summary>
        [DataMember(Name = "HeaderLabel", Order = 0, IsRequired = false)]
        public string HeaderLabel { get; set; }

        /// <summary>
        /// Gets or sets the Fired Events
        /// </summary>
        [DataMember(Name = "Events", Order = 1, IsRequired = false)]
        public FormEventCollection Events { get; set; }

        /// <summary>
        /// Gets or sets the copilot insights type.
        /// </summary>
        [DataMember(Name = "CopilotInsightsType", Order = 2, IsRequired = false, EmitDefaultValue = true)]
        public short CopilotInsightsType { get; set; }

        /// <summary>
        /// Gets or sets the dashboard insights.
        /// </summary>
        [DataMember(Name = "DashboardInsights", Order = 3, IsRequired = false)]
        public FormDashboardInsights DashboardInsights { get; set; }

        /// <summary>
        /// Gets or sets the generative ai insights.
        /// </summary>
        [DataMember(Name = "GenerativeAIInsights", Order = 4, IsRequired = false)]
        public FormGenerativeAIInsights GenerativeAIInsights { get; set; }

        /// <summary>
        /// Gets or sets the AI Rag Settings.
        /// </summary>
        [DataMember(Name = "AIRagSettings", Order = 5, IsRequired = false)]
        public AIChatControlRagSettings AIRagSettings { get; set; }

        /// <summary>
        /// Gets or sets The Case Input Data
        /// </summary>
        [DataMember(Name = "CaseInputData", Order = 6, IsRequired = false)]
        public CaseInputData CaseInputData { get; set; }

        /// <summary>
        /// Gets or sets the ChatControlLayout
        /// </summary>
        [DataMember(Name = "ChatControlLayout", Order = 7, IsRequired = false)]
        public CopilotInsightsChatControlLayout ChatControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the ChatControl Agent Settings
        /// </summary>
        [DataMember(Name = "AIChatControlTextSettings", Order = 8, IsRequired = false)]
        public AIChatControlTextSettings AIChatControlTextSettings { get; set; }

        /// <summary>
        /// Gets or sets the set of variables used for each copilot agent input item.
        /// </summary>
        [DataMember(Name = "AgentInputVariables", Order = 9, IsRequired = false)]
        public VariableMappedItemCollection AgentInputVariables { get; set; }

        /// <summary>
        /// Gets or sets the set of variables used for each copilot agent output item.
        /// </summary>
        [DataMember(Name = "AgentOutputVariables", Order = 10, IsRequired = false)]
        public VariableMappedItemCollection AgentOutputVariables { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        public CopilotInsights()
        {
            // The type starts at -1 rather than 0. Both conversions cast it unchanged, so a core
            // model built from a fresh object gets the same -1 value as its type.
            this.CopilotInsightsType = -1;
            this.HeaderLabel = String.Empty;
            this.Events = new FormEventCollection();
            this.DashboardInsights = new FormDashboardInsights();
            this.GenerativeAIInsights = new FormGenerativeAIInsights();
            // Only these four nested parts and the label are given defaults. CaseInputData,
            // ChatControlLayout, AIChatControlTextSettings and both agent variable collections
            // start null, so ConvertToCoreModel skips them until they are assigned.
            this.AIRagSettings = new Forms.Controls.AIChatControlRagSettings();
        }

        #region Conversion Methods

        /// <summary>
        /// Returns a new core object on each call. Every nested member converts only when it is
        /// non-null, so a null SDK member leaves the matching core member at whatever the new core
        /// object holds.
        /// </summary>
        public Core.CopilotInsights ConvertToCoreModel()
        {
            var coreCopilotInsights = new Core.CopilotInsights();

            coreCopilotInsights.HeaderLabel = this.HeaderLabel;
            // A plain numeric cast in both directions. For example, 2 here becomes the core enum
            // member with value 2, and reading it back with the short cast in ConvertFromCoreModel
            // gives 2 again.
            coreCopilotInsights.CopilotInsightsType = (CoreEnums.CopilotInsightsType)this.CopilotInsightsType;

            if (this.Events != null)
            {
                foreach (var item in this.Events.ConvertToCoreModel())
                {
                    // The core collection is created lazily, inside the loop. If the converted
                    // event sequence is empty, nothing is added and the core Events member keeps
                    // the core object's own value.
                    if (coreCopilotInsights.Events == null)
                    {
                        coreCopilotInsights.Events = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                    }

                    coreCopilotInsights.Events.Add(item);
                }
            }

            if (DashboardInsights != null)
            {
                coreCopilotInsights.DashboardInsights = DashboardInsights.ConvertToCoreModel();
            }

            if (GenerativeAIInsights != null)
            {
                coreCopilotInsights.GenerativeAIInsights = GenerativeAIInsights.ConvertToCoreModel();
            }

            if (AIRagSettings != null)
            {
                coreCopilotInsights.AIRagSettings = AIRagSettings.ConvertToCoreModel();
            }
               
            // Once CaseInputData has been assigned, its converter returns a complete core object,
            // and that object becomes the value kept here.
            if (this.CaseInputData != null)
            {
                coreCopilotInsights.CaseInputData = new DalsaTix.Core.Model.Integration.AI.CaseInputData();
                coreCopilotInsights.CaseInputData = this.CaseInputData.ConvertToCoreModel();
            }

            if (this.ChatControlLayout != null)
            {
                coreCopilotInsights.ChatControlLayout = new Core.CopilotInsightsChatControlLayout();
                coreCopilotInsights.ChatControlLayout = this.ChatControlLayout.ConvertToCoreModel();
            }

            if (AIChatControlTextSettings != null)
            {
                coreCopilotInsights.AIChatControlTextSettings = AIChatControlTextSettings.ConvertToCoreModel();
            }

            if (this.AgentInputVariables != null)
            {
                // ConvertCollectionToCoreModel fills a target collection it is given instead of
                // returning one, so a new core collection must exist before the call. Otherwise
                // there is nowhere to put the converted items.
                coreCopilotInsights.AgentInputVariables = new Core.Controls.VariableMappedItemCollection();
                this.AgentInputVariables.ConvertCollectionToCoreModel(coreCopilotInsights.AgentInputVariables);
            }

            if (this.AgentOutputVariables != null)
            {
                coreCopilotInsights.AgentOutputVariables = new Core.Controls.VariableMappedItemCollection();
                this.AgentOutputVariables.ConvertCollectionToCoreModel(coreCopilotInsights.AgentOutputVariables);
            }

            return coreCopilotInsights;
        }

        /// <summary>
        /// Fills this instance in place, so it overwrites the current values instead of building a
        /// new object.
        /// </summary>
        public void ConvertFromCoreModel(Core.CopilotInsights coreModelObject)
        {
            // The argument is checked before any member is touched, so a null argument changes
            // nothing on this instance.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.HeaderLabel = coreModelObject.HeaderLabel;
            this.CopilotInsightsType = (short)coreModelObject.CopilotInsightsType;

            // Each nested part gets a fresh SDK object before conversion. A null core part leaves
            // the existing SDK value alone, such as the constructor's default DashboardInsights,
            // instead of clearing it.
            if (coreModelObject.DashboardInsights != null)
            {
                this.DashboardInsights = new FormDashboardInsights();
                this.DashboardInsights.ConvertFromCoreModel(coreModelObject.DashboardInsights);
            }

            if (coreModelObject.GenerativeAIInsights != null)
            {
                this.GenerativeAIInsights = new FormGenerativeAIInsights();
                this.GenerativeAIInsights.ConvertFromCoreModel(coreModelObject.GenerativeAIInsights);
            }

            if (coreModelObject.AIRagSettings != null)
            {
                this.AIRagSettings = new Forms.Controls.AIChatControlRagSettings();
                this.AIRagSettings.ConvertFromCoreModel(coreModelObject.AIRagSettings);
            }

            if (coreModelObject.Events != null)
            {
                // Unlike the other members, Events reuses the current collection and creates one
                // only when it is null. The core events are then converted into that existing
                // instance.
                if (this.Events == null)
                {
                    this.Events = new FormEventCollection();
                }
                this.Events.ConvertFromCoreModel(coreModelObject.Events);
            }

            if (coreModelObject.CaseInputData != null)
            {
                this.CaseInputData = new Integration.AI.CaseInputData();
                this.CaseInputData.ConvertFromCoreModel(coreModelObject.CaseInputData);
            }

            if (coreModelObject.ChatControlLayout != null)
            {
                this.ChatControlLayout = new CopilotInsightsChatControlLayout();
                this.ChatControlLayout.ConvertFromCoreModel(coreModelObject.ChatControlLayout);
            }

            if (coreModelObject.AIChatControlTextSettings != null)
            {
                this.AIChatControlTextSettings = new Forms.Controls.AIChatControlTextSettings();
                this.AIChatControlTextSettings.ConvertFromCoreModel(coreModelObject.AIChatControlTextSettings);
            }
            
            // The agent variable collections are replaced with new instances before conversion, so
            // items from an earlier call are not carried into the new collection.
            if (coreModelObject.AgentInputVariables != null)
            {
                this.AgentInputVariables = new Forms.Controls.VariableMappedItemCollection();
                this.AgentInputVariables.ConvertFromCoreModel(coreModelObject.AgentInputVariables);
            }

            if (coreModelObject.AgentOutputVariables != null)
            {
                this.AgentOutputVariables = new Forms.Controls.VariableMappedItemCollection();
                this.AgentOutputVariables.ConvertFromCoreModel(coreModelObject.AgentOutputVariables);
            }
        }

        #endregion
    }
}
