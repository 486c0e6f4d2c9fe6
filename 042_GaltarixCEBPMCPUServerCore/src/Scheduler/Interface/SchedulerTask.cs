using System.Runtime.Serialization;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// One task of the extraction engine: what to run on which project and folder, and what came of it.
    /// </summary>
    [DataContract]
    public class SchedulerTask
    {
        [DataMember]
        public eTask TaskState { get; set; }

        [DataMember]
        public string ProjectPath { get; set; }

        [DataMember]
        public string XFolderPath { get; set; }

        [DataMember]
        public string GlobalDocumentID { get; set; }

        [DataMember]
        public int ServerInstance { get; set; }

        [DataMember]
        public string OnlineLearningPath { get; set; }

        [DataMember]
        public bool Classify { get; set; }

        [DataMember]
        public bool Extraction { get; set; }

        [DataMember]
        public bool Validate { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        /// <summary>Task data: the PDF settings of a PDF generation, the search text of a fuzzy search.</summary>
        [DataMember]
        public string Data { get; set; }

        /// <summary>Rows of a fuzzy search: the fields searched for in, the rows found out.</summary>
        [DataMember]
        public string[][] DbData { get; set; }

        [DataMember]
        public int MaxResultRows { get; set; }

        [DataMember]
        public eBatchCloseMode BatchModeState { get; set; }

        [DataMember]
        public bool TrackActionItems { get; set; }

        [DataMember]
        public string TrackingFilename { get; set; }

        [DataMember]
        public TaskMetrics Metrics { get; set; }

        [DataMember]
        public ProcessedInfo ProcessedInfo { get; set; }

        [DataMember]
        public eReturnCode ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool BatchStructureModified { get; set; }

        [DataMember]
        public bool FolderFieldsModified { get; set; }

        [DataMember]
        public bool DocumentStructureModified { get; set; }

        [DataMember]
        public bool DocumentFieldsModified { get; set; }

        [DataMember]
        public bool DocumentsClassChanged { get; set; }
    }

    /// <summary>What the engine changed in the batch.</summary>
    public class ModifiedInfo
    {
        public bool BatchStructureModified { get; set; }

        public bool FolderFieldsModified { get; set; }

        public bool DocumentsStructureModified { get; set; }

        public bool DocumentFieldsModified { get; set; }

        public bool DocumentClassChanged { get; set; }
    }

    /// <summary>How many pages of a document the engine processed.</summary>
    [DataContract]
    public class ProcessedInfo
    {
        [DataMember]
        public int TotalPageCount { get; set; }

        [DataMember]
        public int ProcessedPageCount { get; set; }
    }

    /// <summary>The kinds of task.</summary>
    [DataContract]
    public enum eTask
    {
        [EnumMember] taskOpenBatch,
        [EnumMember] taskFolderBatch,
        [EnumMember] taskSeparateDocument,
        [EnumMember] taskProcessFolderDocument,
        [EnumMember] taskOnlineLearning,
        [EnumMember] taskPdfGeneration,
        [EnumMember] taskFuzzySearch,
        [EnumMember] taskCloseBatch
    }

    /// <summary>How a batch is closed; the values are those of the engine's batch close modes.</summary>
    [DataContract]
    public enum eBatchCloseMode
    {
        [EnumMember] scmNone = 0,
        [EnumMember] scmRejectClassify = 1,
        [EnumMember] scmRejectSeparation = 2,
        [EnumMember] scmRejectValidation = 3,
        [EnumMember] scmUnprocessed = 4,
        [EnumMember] scmSeparated = 5
    }

    /// <summary>How a task ended.</summary>
    [DataContract]
    public enum eReturnCode
    {
        [EnumMember] Success = 0,
        [EnumMember] Error = 1
    }
}
