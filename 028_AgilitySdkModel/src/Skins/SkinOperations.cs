using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.Triggers;
using DalsaTix.Core.Model.Skins;

namespace Agility.Sdk.Model.Skins
{
    /// <summary>
    /// SkinPropertyData for Skin object properties like exoectedcost,duration etc
    /// </summary>
    [DataContract(Name = "SkinPropertyData", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class SkinPropertyData : IExtensibleDataObject, ICoreModelConvertible<SkinPropertyDataEntity>
    {
        private double? _expectedCost;
        private Duration _duration;
        private RagStatus _rag;

        /// <summary>
        /// Constructor for Skin Property data
        /// </summary>
        public SkinPropertyData()
        {
            // ExpectedCost stays unset (null) until a value is assigned.
            ExpectedCost = null;
            Duration = new Duration();
            Triggers = new TriggerCollection();
            Rag = new RagStatus();
            // ProcessOwner and ClassificationGroup have plain setters, yet ConvertFromCoreModel
            // writes into them without a null check. They must still be non-null when that method
            // runs.
            ProcessOwner = new ResourceIdentity();
            ClassificationGroup = new ClassificationGroupIdentity();
        }

        /// <summary>
        /// Duration whether the value has been modified or not
        /// </summary>
        [DataMember(Name = "DurationModified", Order = 1, IsRequired = false)]
        public string DurationModified { get; set; }

        /// <summary>
        /// Triggers whether the value has been modified or not
        /// </summary>
        [DataMember(Name = "TriggersModified", Order = 2, IsRequired = false)]
        public string TriggersModified { get; set; }

        /// <summary>
        /// Expected cost whether the value has been modified or not
        /// </summary>
        [DataMember(Name = "ExpectedCostModified", Order = 3, IsRequired = false)]
        public string ExpectedCostModified { get; set; }

        /// <summary>
        /// Rag Setting whether value has modified or not in skin level
        /// </summary>
        [DataMember(Name = "RagSettingModified", Order = 4, IsRequired = false)]
        public string RagSettingModified { get; set; }

        /// <summary>
        /// Process owner whether the value has been modified or not
        /// </summary>
        [DataMember(Name = "ProcessOwnerModified", Order = 5, IsRequired = false)]
        public string ProcessOwnerModified { get; set; }

        /// <summary>
        /// Expected cost from skin data
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 6, IsRequired = false)]
        public double? ExpectedCost
        {
            get { return this._expectedCost; }
            // A null assignment clears ExpectedCost, so the getter returns null when no cost is
            // set.
            set { this._expectedCost = value; }
        }

        /// <summary>
        /// Duration associated with Skin data
        /// </summary>
        [DataMember(Name = "Duration", Order = 7, IsRequired = false)]
        public Duration Duration
        {
            get { return this._duration; }
            // Null is ignored, so Duration keeps its previous instance and ConvertToCoreModel
            // always has one to convert. This holds during deserialization too, where a missing or
            // null member leaves the existing value in place.
            set { if (value != null) { this._duration = value; } }
        }

        /// <summary>
        /// Trigger objects container per skin
        /// </summary>
        [DataMember(Name = "Triggers", Order = 8, IsRequired = false)]
        public TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Rag object which holds skin Rag status
        /// </summary>
        [DataMember(Name = "Rag", Order = 9, IsRequired = false)]
        public RagStatus Rag
        {
            get { return this._rag; }
            // Null is ignored, so Rag always holds an instance. ConvertFromCoreModel relies on
            // this when it writes into the Rag thresholds without checking for null.
            set { if (value != null) { this._rag = value; } }
        }

        /// <summary>
        /// ProcessOwner associated with skin
        /// </summary>
        [DataMember(Name = "ProcessOwner", Order = 10, IsRequired = false)]
        public ResourceIdentity ProcessOwner { get; set; }

        /// <summary>
        /// ThreadPoolModified value indicating if the thread pool value has been altered
        /// </summary>
        [DataMember(Name = "ThreadPoolModified", Order = 11, IsRequired = false)]
        public string ThreadPoolModified { get; set; }

        /// <summary>
        /// ThreadPool entry associated with the selection
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 12, IsRequired = false)]
        public short? ThreadPool { get; set; }

        /// <summary>
        /// ClassificationGroupModified flag indicating whether the group is changed or not
        /// </summary>
        [DataMember(Name = "ClassificationGroupModified", Order = 13, IsRequired = false)]
        public bool ClassificationGroupModified { get; set; }

        /// <summary>
        /// ClassificationGroup object holding Id, name and version of the group
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 14, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// ClassificationGroupVarId  string holding current group variable value assigned in workbench
        /// </summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 15, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Required for data contract extensibility.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public SkinPropertyDataEntity ConvertToCoreModel()
        {
            // The core object's ProcessOwner, RAG and ClassificationGroup are written into in
            // place below, so the core type must create them itself.
            SkinPropertyDataEntity coreModelObject = new SkinPropertyDataEntity();
            coreModelObject.DurationEntityModified = this.DurationModified;
            coreModelObject.BpEscalationEntityModified = this.TriggersModified;
            coreModelObject.ExpectedCostModified = this.ExpectedCostModified;
            coreModelObject.RagSettingModified = this.RagSettingModified;
            coreModelObject.ProcessOwnerModified = this.ProcessOwnerModified;
            // This passes null when no cost is set.
            coreModelObject.ExpectedCost = this.ExpectedCost;
            coreModelObject.ThreadPool = this.ThreadPool;
            coreModelObject.ThreadPoolModified = this.ThreadPoolModified;
            if (this.Duration != null)
            {
                coreModelObject.DurationEntity = this.Duration.ConvertToCoreModel();
            }
            if (this.Triggers != null)
            {
                // The converted triggers are appended to the core object's own escalation
                // collection rather than replacing it.
                foreach (DalsaTix.Core.Model.Triggers.Trigger item in this.Triggers.ConvertToCoreModel())
                {
                    coreModelObject.BusinessProcessEscalationEntity.Add(item);
                }
            }
            if(ProcessOwner != null)
            {
                coreModelObject.ProcessOwner.ID = ProcessOwner.Id;
                coreModelObject.ProcessOwner.Name = ProcessOwner.Name;
                coreModelObject.ProcessOwner.Type = ProcessOwner.ResourceType;
            }
            if (Rag != null)
            {
                // Only thresholds 2 to 5 are carried across. Each threshold on Rag must be
                // non-null here.
                coreModelObject.RAG.SLAStatus2Threshold = Rag.SlaStatus2Threshold.ConvertToCoreModel();
                coreModelObject.RAG.SLAStatus3Threshold = Rag.SlaStatus3Threshold.ConvertToCoreModel();
                coreModelObject.RAG.SLAStatus4Threshold = Rag.SlaStatus4Threshold.ConvertToCoreModel();
                coreModelObject.RAG.SLAStatus5Threshold = Rag.SlaStatus5Threshold.ConvertToCoreModel();
            }

            // The classification flag and variable id are copied even when ClassificationGroup is
            // null. Only the group's identity fields depend on the null check.
            coreModelObject.ClassificationGroupModified = this.ClassificationGroupModified;
            coreModelObject.ClassificationGroupVarId = this.ClassificationGroupVarId;
            if (this.ClassificationGroup != null)
            {
                coreModelObject.ClassificationGroup.Id = this.ClassificationGroup.Id;
                coreModelObject.ClassificationGroup.Name = this.ClassificationGroup.Name;
                coreModelObject.ClassificationGroup.Version = this.ClassificationGroup.Version;
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(SkinPropertyDataEntity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DurationModified = coreModelObject.DurationEntityModified;
            this.TriggersModified = coreModelObject.BpEscalationEntityModified;
            this.ExpectedCostModified = coreModelObject.ExpectedCostModified;
            this.RagSettingModified = coreModelObject.RagSettingModified;
            this.ProcessOwnerModified = coreModelObject.ProcessOwnerModified;
            // If the core value is null, ExpectedCost is cleared.
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.ThreadPool = coreModelObject.ThreadPool;
            this.ThreadPoolModified = coreModelObject.ThreadPoolModified;
            if (coreModelObject.DurationEntity != null)
            {
                // Duration cannot be null through its setter, so this branch only guards against a
                // subclass or a future change to the setter.
                if (Duration == null)
                {
                    Duration = new Duration();
                }
                Duration.ConvertFromCoreModel(coreModelObject.DurationEntity);
            }
            if (coreModelObject.BusinessProcessEscalationEntity != null)
            {
                if (this.Triggers == null)
                {
                    this.Triggers = new TriggerCollection();
                }
                // Any existing triggers go through TriggerCollection.ConvertFromCoreModel; whether
                // they are replaced or added to depends on that method.
                this.Triggers.ConvertFromCoreModel(coreModelObject.BusinessProcessEscalationEntity);
            }
            if(coreModelObject.ProcessOwner != null)
            {
                // This writes into the existing ProcessOwner, so it fails if ProcessOwner was set
                // to null before this call.
                ProcessOwner.Id = coreModelObject.ProcessOwner.ID;
                ProcessOwner.Name = coreModelObject.ProcessOwner.Name;
                ProcessOwner.ResourceType = coreModelObject.ProcessOwner.Type;
            }
            
            if (coreModelObject.RAG != null)
            {
               
                // Each core threshold is converted only when present, so a missing one leaves the
                // SDK threshold as it was. Rag itself is always non-null thanks to its setter.
                if (coreModelObject.RAG.SLAStatus2Threshold != null)
                {
                    Rag.SlaStatus2Threshold.ConvertFromCoreModel(coreModelObject.RAG.SLAStatus2Threshold);
                }
                if (coreModelObject.RAG.SLAStatus3Threshold != null)
                {
                    Rag.SlaStatus3Threshold.ConvertFromCoreModel(coreModelObject.RAG.SLAStatus3Threshold);
                }
                if (coreModelObject.RAG.SLAStatus4Threshold != null)
                {
                    Rag.SlaStatus4Threshold.ConvertFromCoreModel(coreModelObject.RAG.SLAStatus4Threshold);
                }
                if (coreModelObject.RAG.SLAStatus5Threshold != null)
                {
                    Rag.SlaStatus5Threshold.ConvertFromCoreModel(coreModelObject.RAG.SLAStatus5Threshold);
                }
            }
            this.ClassificationGroupModified = coreModelObject.ClassificationGroupModified;
            this.ClassificationGroupVarId = coreModelObject.ClassificationGroupVarId;
            if (coreModelObject.ClassificationGroup != null) {
                // This writes into the existing ClassificationGroup, so that property must not
                // have been set to null.
                this.ClassificationGroup.Id = coreModelObject.ClassificationGroup.Id;
                this.ClassificationGroup.Name = coreModelObject.ClassificationGroup.Name;
                this.ClassificationGroup.Version = coreModelObject.ClassificationGroup.Version;
            }

        }

        #endregion
    }

    /// <remarks />
    [DataContract(Name = "SkinRule", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class SkinRule : IExtensibleDataObject, ICoreModelConvertible<SkinRuleEntity>
    {
        /// <summary>
        /// The collection is created up front so a new rule serializes an empty criterion list
        /// rather than null.
        /// </summary>
        public SkinRule() { Criterion = new CriterionCollection(); }

        /// <remarks />
        [DataMember(Name = "Criterion", Order = 1, IsRequired = false)]
        public CriterionCollection Criterion { get; set; }

        /// <summary>
        /// Required for data contract extensibility.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public SkinRuleEntity ConvertToCoreModel()
        {
            SkinRuleEntity coreModelObject = new SkinRuleEntity();
            if (this.Criterion != null)
            {
                foreach (DalsaTix.Core.Model.Skins.criterion item in this.Criterion.ConvertToCoreModel())
                {
                    // The converted items are appended to the core entity's own criterion
                    // collection, so that collection must already be created by the entity.
                    coreModelObject.criterion.Add(item);
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(SkinRuleEntity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.criterion != null)
            {
                if (this.Criterion == null)
                {
                    this.Criterion = new CriterionCollection();
                }
                // An existing Criterion collection is reused, not recreated, so how prior items
                // are handled depends on CriterionCollection.ConvertFromCoreModel.
                this.Criterion.ConvertFromCoreModel(coreModelObject.criterion);
            }
        }

        #endregion
    }
    /// <summary>
    /// Skin Summary Currently used by Skin Extension
    /// </summary>
    [DataContract(Name = "SkinSummary", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class SkinSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.SkinSummary>
    {
        /// <summary>
        /// Identifier of the Skin
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Name of the Skin
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Version of the current Skin
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public double Version { get; set; }
        
        /// <summary>
        /// Rule data string containg the current skin properties 
        /// </summary>
        [DataMember(Name = "RuleData", Order = 4, IsRequired = false)]
        public string RuleData { get; set; }

        /// <summary>
        /// Description of the Skin
        /// </summary>
        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Process Template containing this skin
        /// </summary>
        [DataMember(Name = "ProcessTemplate", Order = 6, IsRequired = false)]
        public ProcessIdentity ProcessTemplate { get; set; }

        /// <summary>
        /// Resource Identifier of the user locked skin info.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Category Identifier for the skin.
        /// </summary>
        [DataMember(Name = "Category", Order = 8, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <remarks />
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Skins.SkinSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Skins.SkinSummary coreModelObject = new DalsaTix.Core.Model.Skins.SkinSummary();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Version = this.Version;
            coreModelObject.Description = this.Description;
            coreModelObject.RuleData = this.RuleData;
            if (this.ProcessTemplate != null)
            {
                coreModelObject.ProcessTemplate = this.ProcessTemplate.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.SkinSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
            this.RuleData = coreModelObject.RuleData;

            if (coreModelObject.ProcessTemplate != null)
            {
                // A fresh identity is created each time, so data left from an earlier conversion
                // does not carry over.
                this.ProcessTemplate = new ProcessIdentity();
                this.ProcessTemplate.ConvertFromCoreModel(coreModelObject.ProcessTemplate);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
        }

        #endregion
    }

    /// <remarks />
    [CollectionDataContract(Name = "SkinSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class SkinSummaryCollection : BaseCollection<SkinSummary, DalsaTix.Core.Model.Skins.SkinSummary> { }

    /// <remarks />
    [DataContract(Name = "Values", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class Values : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.Values>
    {
        /// <remarks />
        public Values()
        {
            value = new Sdk.Model.Server.StringCollection();
        }

        /// <remarks />
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "value", Justification = "var is a valid for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "value is a proper name for us.")]
        [DataMember(Name = "value", Order = 1, IsRequired = false)]
        public Sdk.Model.Server.StringCollection value { get; set; }

        /// <remarks />
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Skins.Values ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Skins.Values coreModelObject = new DalsaTix.Core.Model.Skins.Values();
            if (this.value != null)
            {
                // The strings are copied into a new core collection; a null SDK list leaves the
                // core value as whatever the core type defaults to.
                coreModelObject.value = new DalsaTix.Core.Model.StringCollection();
                foreach (string item in this.value)
                {
                    coreModelObject.value.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.Values coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core items are appended to the current list, so calling this twice duplicates
            // them. It also needs both lists to be non-null.
            foreach (string item in coreModelObject.value)
            {
                this.value.Add(item);
            }
        }

        #endregion
    }

    /// <remarks />
    [CollectionDataContract(Name = "ValuesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class ValuesCollection : BaseCollection<Values, DalsaTix.Core.Model.Skins.Values> { }
}
