using Agility.Common.Validation;
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.AI
{
    /// <summary>
    /// A SDK class containing Api Data definitions for Agent Specific Case Copilot Insights settings.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CaseInputData")]
    public class CaseInputData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.AI.CaseInputData>
    {
        /// <summary>
        /// Gets or sets the Case Identity Mapping.
        /// </summary>
        [DataMember(Order = 0, IsRequired = false, Name = "CaseIdentityMapping")]
        public Forms.Controls.MappedItem CaseIdentityMapping { get; set; }

        /// <summary>
        /// Gets or sets the Case Reference Type.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name = "CaseReferenceType")]
        public short CaseReferenceType { get; set; }

        /// <summary>
        /// Gets or sets the Case Identity.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name = "CaseIdentity")]
        public CaseProcesses.CaseIdentity CaseIdentity { get; set; }

        /// <summary>
        /// Gets or sets whether to include key case details.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name = "IncludeKeyCaseDetails")]
        public Boolean IncludeKeyCaseDetails { get; set; }

        /// <summary>
        /// Gets or sets whether to include case history.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false, Name = "IncludeHistory")]
        public Boolean IncludeHistory { get; set; }

        /// <summary>
        /// Gets or sets whether to include the case variables.
        /// </summary>
        [DataMember(Order = 5, IsRequired = false, Name = "IncludeVariables")]
        public Boolean IncludeVariables { get; set; }

        /// <summary>
        /// Gets or sets whether to include the case notes.
        /// </summary>
        [DataMember(Order = 6, IsRequired = false, Name = "IncludeNotes")]
        public Boolean IncludeNotes { get; set; }

        /// <summary>
        /// Gets or sets whether to include case milestones.
        /// </summary>
        [DataMember(Order = 7, IsRequired = false, Name = "IncludeMilestones")]
        public Boolean IncludeMilestones { get; set; }

        /// <summary>
        /// Gets or sets whether to include the case events.
        /// </summary>
        [DataMember(Order = 8, IsRequired = false, Name = "IncludeEvents")]
        public Boolean IncludeEvents { get; set; }

        /// <summary>
        /// Gets or sets whether to include case state history.
        /// </summary>
        [DataMember(Order = 9, IsRequired = false, Name = "IncludeStateHistory")]
        public Boolean IncludeStateHistory { get; set; }

        /// <summary>
        /// Gets or sets whether to include process specific roles.
        /// </summary>
        [DataMember(Order = 10, IsRequired = false, Name = "IncludeRoles")]
        public Boolean IncludeRoles { get; set; }

        /// <summary>
        /// Gets or sets whether to include linked cases.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false, Name = "IncludeLinkedCases")]
        public Boolean IncludeLinkedCases { get; set; }

        /// <summary>
        /// Gets or sets whether to include the jobs that this case is currently associated to.
        /// </summary>
        [DataMember(Order = 12, IsRequired = false, Name = "IncludeAssociatedJobs")]
        public Boolean IncludeAssociatedJobs { get; set; }

        /// <summary>
        /// Sets the level of History records to include in this case.
        /// </summary>
        [DataMember(Order = 13, IsRequired = false, Name = "HistoryLevel")]
        public short HistoryLevel { get; set; }

        /// <summary>
        /// Both identity objects are created up front because ConvertFromCoreModel writes into them
        /// instead of creating new ones. An instance produced by DataContractSerializer skips this
        /// constructor, so either can be null if its member was absent from the message.
        /// </summary>
        public CaseInputData()
        {
            CaseIdentityMapping = new Agility.Sdk.Model.Forms.Controls.MappedItem();
            CaseIdentity = new CaseProcesses.CaseIdentity();
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data data object
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// The flags copy across one to one. Null identity members are skipped, leaving the core
        /// object's own values for them.
        /// </summary>
        public DalsaTix.Core.Model.Integration.AI.CaseInputData ConvertToCoreModel()
        {
            var caseInputData = new DalsaTix.Core.Model.Integration.AI.CaseInputData();

            caseInputData.IncludeKeyCaseDetails = IncludeKeyCaseDetails;
            caseInputData.IncludeHistory = IncludeHistory;
            caseInputData.IncludeVariables = IncludeVariables;
            caseInputData.IncludeNotes = IncludeNotes;
            caseInputData.IncludeMilestones = IncludeMilestones;
            caseInputData.IncludeEvents = IncludeEvents;
            caseInputData.IncludeStateHistory = IncludeStateHistory;
            caseInputData.IncludeRoles = IncludeRoles;
            caseInputData.IncludeLinkedCases = IncludeLinkedCases;
            caseInputData.IncludeAssociatedJobs = IncludeAssociatedJobs;
            // The short is widened to int and cast to the enum with no range check. An undefined
            // number such as 99 passes through as an unnamed enum value.
            caseInputData.HistoryLevel = (DalsaTix.Core.Model.Enumerations.HistoryLevel)(Int32)HistoryLevel;

            if (CaseIdentity != null)
            {
                caseInputData.CaseIdentity = this.CaseIdentity.ConvertToCoreModel();
            }
            if (this.CaseIdentityMapping != null)
            {
                caseInputData.CaseIdentityMapping = this.CaseIdentityMapping.ConvertToCoreModel();
            }

            // This uses the same unchecked widening cast as HistoryLevel.
            caseInputData.CaseReferenceType = (DalsaTix.Core.Model.Enumerations.ReferenceType)(Int32)CaseReferenceType;

            return caseInputData;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.AI.CaseInputData coreModelObject)
        {
            // The argument is checked for null before any property is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            IncludeKeyCaseDetails = coreModelObject.IncludeKeyCaseDetails;
            IncludeHistory = coreModelObject.IncludeHistory;
            IncludeVariables = coreModelObject.IncludeVariables;
            IncludeNotes = coreModelObject.IncludeNotes;
            IncludeMilestones = coreModelObject.IncludeMilestones;
            IncludeEvents = coreModelObject.IncludeEvents;
            IncludeStateHistory = coreModelObject.IncludeStateHistory;
            IncludeRoles = coreModelObject.IncludeRoles;
            IncludeLinkedCases = coreModelObject.IncludeLinkedCases;
            IncludeAssociatedJobs = coreModelObject.IncludeAssociatedJobs;
            // Narrowing the enum to short wraps silently for values outside -32768..32767. For
            // example, 40000 would arrive as -25536.
            HistoryLevel = (short)coreModelObject.HistoryLevel;

            // A null core identity leaves the current SDK instance unchanged rather than clearing
            // it. That instance is normally the empty one from the constructor.
            if (coreModelObject.CaseIdentity != null)
            {
                CaseIdentity.ConvertFromCoreModel(coreModelObject.CaseIdentity);
            }
            if (coreModelObject.CaseIdentityMapping != null)
            {
                CaseIdentityMapping.ConvertFromCoreModel(coreModelObject.CaseIdentityMapping);
            }
            // This narrowing cast wraps the same way as HistoryLevel.
            CaseReferenceType = (short)coreModelObject.CaseReferenceType;
        }
    }
}
