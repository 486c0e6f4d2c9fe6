/*
 * Describes a skin for data-contract transfer: identity, version and process data, ownership and
 * lock, activity dates, nodes, variables, rules and tags. Initialize creates the node collection,
 * the property data, the document process rules and a Rule typed as Skin. It runs both in the
 * constructor and before deserialization, so those four members are non-null on a fresh or
 * deserialized instance, while the others start null or at their defaults. GetLocalisationStrings
 * gathers the text to be localised: always the skin name and description, plus trigger texts and
 * node names and descriptions only where their Modified flags convert to true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Targets;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Core.Model.Skins
{
    [DataContract]
    public class Skin
    {
        public Skin()
        {
            Initialize();
        }

        [DataMember]
        public String SkinId { get; set; }

        [DataMember]
        public String ProcessId { get; set; }

        [DataMember]
        public String ProcessName { get; set; }

        [DataMember]
        public Double ProcessVersion { get; set; }

        [DataMember]
        public String SkinName { get; set; }

        [DataMember]
        public Double Version { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public String AssemblyId { get; set; }

        [DataMember]
        public String ResourceId { get; set; }

        [DataMember]
        public String ResourceName { get; set; }
        
        [DataMember]
        public String CategoryId { get; set; }

        [DataMember]
        public String CategoryName { get; set; }
        
        [DataMember]
        public String LastModifiedUser { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        
        [DataMember]
        public SkinPropertyDataEntity PropertyData { get; set; }

        [DataMember]
        public SkinRuleEntity SkinRuleData { get; set; }

        [DataMember]
        public Boolean LatestVersion { get; set; }

        [DataMember]
        public Boolean IgnoreDuplicateNameCheck { get; set; }

        [DataMember]
        public Boolean IsNewSkin { get; set; }

        [DataMember]
        public ResourceIdentity LockedByResource { get; set; }

        [DataMember]
        public SkinVariableCollection SkinProcessVariables { get; set; }

        [DataMember]
        public SkinNodeEntityCollection SkinNodes { get; set; }

        [DataMember]
        public Nullable<DateTime> ActiveFromDate { set; get; }

        [DataMember]
        public Nullable<DateTime> ActiveToDate { set; get; }

        [DataMember]
        public String LastModifiedUserName { set; get; }

        [DataMember]
        public DocumentProcessRuleCollection DocumentProcessRules { set; get; }

        [DataMember]
        public Rule RuleData { set; get; }
        
        [DataMember]
        public TagIdentityCollection Tags { get; set; }

        [DataMember]
        public String Comments { get; set; }

        /// <summary>
        /// Builds a fresh collection on each call. Each entry is tagged with a fixed key string,
        /// and node entries append "_" plus the NodeID, so every node gets its own keys.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LocalisedStringCollection GetLocalisationStrings()
        {
            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();
            // These two entries are always added, even when SkinName or Description is null.
            localisedStringCollection.Add(new LocalisedString { Id = "B0347283E9C40F3199BF3E9BE0999A6D", Value = SkinName });
            localisedStringCollection.Add(new LocalisedString { Id = "3EBFDFD911B7B5C16A111A1E54F10D99", Value = Description });

            // The escalation triggers are included only when PropertyData exists and its
            // BpEscalationEntityModified value converts to true. Convert.ToBoolean turns a null
            // value into false.
            if ((this.PropertyData != null) && (Convert.ToBoolean(this.PropertyData.BpEscalationEntityModified, CultureInfo.InvariantCulture)))
            {
                this.BuildTriggerLocalisationStrings(localisedStringCollection, this.PropertyData.BusinessProcessEscalationEntity);
            }


            // Relies on SkinNodes being non-null, which Initialize provides unless a caller later
            // assigns null.
            foreach (SkinNodeEntity skinNodeEntity in this.SkinNodes)
            {
                // Each node adds up to three kinds of entries, each gated by its own Modified
                // flag, so unchanged names, descriptions and triggers are left out.
                if (Convert.ToBoolean(skinNodeEntity.NameModified, CultureInfo.InvariantCulture))
                {
                    localisedStringCollection.Add(new LocalisedString { Id = "6872619DA49CBE5350580E69AB303134_" + skinNodeEntity.NodeID.ToString(), Value = skinNodeEntity.Name });
                }

                if (Convert.ToBoolean(skinNodeEntity.DescriptionModified, CultureInfo.InvariantCulture))
                {
                    localisedStringCollection.Add(new LocalisedString { Id = "40C7CE5E55ADAB174C9AEC0E68A9C8DA_" + skinNodeEntity.NodeID.ToString(), Value = skinNodeEntity.Description });
                }

                if (Convert.ToBoolean(skinNodeEntity.TriggersModified, CultureInfo.InvariantCulture))
                {
                    this.BuildTriggerLocalisationStrings(localisedStringCollection, skinNodeEntity.ActivityTriggers);
                }

                
            }

            return localisedStringCollection;
        }

        private void BuildTriggerLocalisationStrings(LocalisedStringCollection localisedStringCollection, TriggerCollection triggers)
        {
            // Only triggers that have AlertTaskDetails contribute, with two entries each. Unlike
            // node keys, these keys end in the task's own name or description text rather than an
            // id, so changing the text changes the key.
            foreach (Trigger trigger in triggers)
            {
                if (trigger.AlertTaskDetails != null)
                {
                    localisedStringCollection.Add(new LocalisedString { Id = "EE84307FA25140A198533B91F89FD08F_" + trigger.AlertTaskDetails.TaskName, Value = trigger.AlertTaskDetails.TaskName });
                    localisedStringCollection.Add(new LocalisedString { Id = "1430EC6D8C77415FA5DB6DE44916E07E_" + trigger.AlertTaskDetails.Description, Value = trigger.AlertTaskDetails.Description });
                }
            }
        }

        private void Initialize()
        {
            // Runs from the constructor and from OnDeserializing. A deserialized skin gets these
            // defaults first, and any of these members present in the payload then replace them.
            SkinNodes = new SkinNodeEntityCollection();
            PropertyData = new SkinPropertyDataEntity();
            DocumentProcessRules = new DocumentProcessRuleCollection();
            RuleData = new Rule() { RuleType = RuleEditorType.Skin };
        }

        /// <summary>
        /// Needed because the data-contract serializer creates the object without calling the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
