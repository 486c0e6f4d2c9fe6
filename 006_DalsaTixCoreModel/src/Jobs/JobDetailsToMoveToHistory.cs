/*
 * Carries one job together with the records gathered around it as a single data contract, so they
 * can be serialized as one unit. It holds the job, its sub-jobs and a case reference. It also
 * holds collections of history entries, variables and their history, work queue definition
 * summaries, notes, milestones, events, state history, virtual folder files and folders, document
 * rules and documents. It has no behaviour beyond storing what callers set. Neither the
 * constructor nor deserialization creates anything, so any member the caller leaves unset or the
 * payload omits stays null.
 */
namespace DalsaTix.Core.Model.Jobs
{
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.VirtualFolders;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Core.Model;
    
    
    /// <summary>
    /// The DataMember attributes carry no names or orders. Each of the fifteen properties is
    /// therefore written under its own property name, and the data contract serializer emits them
    /// alphabetically rather than in declaration order. Renaming a property changes its serialized
    /// name.
    /// </summary>
    [DataContract()]
    public class JobDetailsToMoveToHistory
    {
        /// <summary>
        /// Every backing field starts null. Each matching setter stores the reference it is given,
        /// null included, without checking or copying it.
        /// </summary>
        private Job _Job;
        private JobCollection _SubJobs;
        private string _CaseReference;
        private JobHistoryCollection _JobHistoryCollection;
        private VariableCollection _VariableCollection;
        /// <summary>
        /// This field is set independently of VariableCollection: one holds the variables and this
        /// one their history. Nothing in the class keeps the two consistent.
        /// </summary>
        private JobVariableHistoryCollection _VariableHistoryCollection;
        private WorkQueueDefinitionSummaryCollection _WorkQueueDefinitionSummaryCollection;
        private JobNoteCollection _JobNoteCollection;
        private JobMilestoneCollection _JobMilestoneCollection;
        private JobEventCollection _JobEventCollection;
        private StateHistoryCollection _JobStateHistoryCollection;
        /// <summary>
        /// VirtualFolderFilesData holds documents (VirtualFolderDocumentCollection), while
        /// VirtualFoldersData holds folder data. The names differ by one word, so check the type
        /// before using either.
        /// </summary>
        private VirtualFolderDocumentCollection _VirtualFolderFilesData;
        private VirtualFolderDataCollection _VirtualFoldersData;
        private JobDocumentRuleCollection _JobDocumentRuleCollection;
        private JobDocumentCollection _JobDocumentCollection;

        /// <summary>
        /// The constructor and the deserialization callback both run Initialize, which keeps the
        /// two creation paths in the same state. Because Initialize is empty, neither path sets any
        /// member.
        /// </summary>
        public JobDetailsToMoveToHistory()
        {
            this.Initialize();
        }
        
        [DataMember()]
        public Job Job
        {
            get
            {
                return this._Job;
            }
            set
            {
                this._Job = value;
            }
        }
        
        [DataMember()]
        public JobCollection SubJobs
        {
            get
            {
                return this._SubJobs;
            }
            set
            {
                this._SubJobs = value;
            }
        }
        
        [DataMember()]
        public string CaseReference
        {
            get
            {
                return this._CaseReference;
            }
            set
            {
                this._CaseReference = value;
            }
        }
        
        [DataMember()]
        public JobHistoryCollection JobHistoryCollection
        {
            get
            {
                return this._JobHistoryCollection;
            }
            set
            {
                this._JobHistoryCollection = value;
            }
        }
        
        [DataMember()]
        public VariableCollection VariableCollection
        {
            get
            {
                return this._VariableCollection;
            }
            set
            {
                this._VariableCollection = value;
            }
        }
        
        [DataMember()]
        public JobVariableHistoryCollection VariableHistoryCollection
        {
            get
            {
                return this._VariableHistoryCollection;
            }
            set
            {
                this._VariableHistoryCollection = value;
            }
        }
        
        [DataMember()]
        public WorkQueueDefinitionSummaryCollection WorkQueueDefinitionSummaryCollection
        {
            get
            {
                return this._WorkQueueDefinitionSummaryCollection;
            }
            set
            {
                this._WorkQueueDefinitionSummaryCollection = value;
            }
        }
        
        [DataMember()]
        public JobNoteCollection JobNoteCollection
        {
            get
            {
                return this._JobNoteCollection;
            }
            set
            {
                this._JobNoteCollection = value;
            }
        }
        
        [DataMember()]
        public JobMilestoneCollection JobMilestoneCollection
        {
            get
            {
                return this._JobMilestoneCollection;
            }
            set
            {
                this._JobMilestoneCollection = value;
            }
        }
        
        [DataMember()]
        public JobEventCollection JobEventCollection
        {
            get
            {
                return this._JobEventCollection;
            }
            set
            {
                this._JobEventCollection = value;
            }
        }
        
        [DataMember()]
        public StateHistoryCollection JobStateHistoryCollection
        {
            get
            {
                return this._JobStateHistoryCollection;
            }
            set
            {
                this._JobStateHistoryCollection = value;
            }
        }
        
        [DataMember()]
        public VirtualFolderDocumentCollection VirtualFolderFilesData
        {
            get
            {
                return this._VirtualFolderFilesData;
            }
            set
            {
                this._VirtualFolderFilesData = value;
            }
        }
        
        [DataMember()]
        public VirtualFolderDataCollection VirtualFoldersData
        {
            get
            {
                return this._VirtualFoldersData;
            }
            set
            {
                this._VirtualFoldersData = value;
            }
        }

        [DataMember()]
        public JobDocumentRuleCollection JobDocumentRuleCollection
        {
            get
            {
                return this._JobDocumentRuleCollection;
            }
            set
            {
                this._JobDocumentRuleCollection = value;
            }
        }

        [DataMember()]
        public JobDocumentCollection JobDocumentCollection
        {
            get
            {
                return this._JobDocumentCollection;
            }
            set
            {
                this._JobDocumentCollection = value;
            }
        }
        
        /// <summary>
        /// Left empty, so every collection stays null until assigned. Any default placed here would
        /// apply both on construction and before deserialization, because the data contract
        /// serializer does not run the constructor.
        /// </summary>
        private void Initialize()
        {
        }
        
        /// <summary>
        /// Runs before the serializer fills the members, because the data contract serializer
        /// creates the object without calling the constructor. Members missing from the payload
        /// keep whatever Initialize set, which here is null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
