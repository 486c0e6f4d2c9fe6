/*
 * Data-contract result row for a search across many item kinds. Name and ItemType are always
 * present as members. The remaining properties are typed summaries of processes, forms, skins,
 * sites, document and classification groups, variants, templates, job schedules, data models and
 * packages, and any of them may be left null. The constructor and the deserialization hook both
 * call Initialize, which sets no defaults.
 */
namespace DalsaTix.Core.Model.Search
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.FormVariants;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.SpaPackages;
    using Newtonsoft.Json;

    [DataContract]
    public class SearchItemResult
    {
        public SearchItemResult()
        {
            this.Initialize();
        }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ItemType is the value a consumer can branch on to decide which summary property to read;
        /// this class itself never checks that the matching one is set.
        /// </summary>
        [DataMember]
        public SearchItemType ItemType { get; set; }

        [DataMember]
        public ProcessSummary BusinessProcess { get; set; }

        [DataMember]
        public FormSummary2 Form { get; set; }

        [DataMember]
        public SkinSummary Skin { get; set; }

        [DataMember]
        public SiteSummary Site { get; set; }

        [DataMember]
        public DocumentGroup DocumentGroup { get; set; }

        [DataMember]
        public FolderType FolderType { get; set; }

        [DataMember]
        public ClassificationGroup ClassificationGroup { get; set; }

        [DataMember]
        public VariantSummary DocumentTypeVariant { get; set; }

        /// <summary>
        /// Unlike its neighbours, this is a full FormVariant object rather than a summary type.
        /// </summary>
        [DataMember]
        public FormVariant FormVariant { get; set; }

        [DataMember]
        public FormTemplateSummary FormTemplate { get; set; }

        [DataMember]
        public JobScheduleSummary JobSchedule { get; set; }

        [DataMember]
        public DataModelSummary DataModel { get; set; }

        [DataMember]
        public SpaPackageSummary Package { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Needed because the serializer creates the object without calling the constructor;
        /// without it, defaults added to Initialize would reach only objects built in code.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
