/*
 * Carries one unit of work between the server and the extraction engine as a data contract. An
 * InitFor method fills in the kind of task and its inputs. The engine then writes its outcome into
 * the error, modification, page count and metrics members of the same object. Each InitFor method
 * goes through the private Init and then sets only what its kind needs; members it leaves alone
 * keep whatever they held, so a reused object carries old values into the new task. KnownType on
 * TaskMetrics lets the DataContractSerializer handle the concrete entries of Metrics, which is
 * typed by the interface.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// One task of the extraction engine: what to run on which project and folder, and what came of it.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TaskMetrics))]
    public class SchedulerTask
    {
        /// <summary>
        /// Chooses the engine's operation; eTask is serialized by member name, so renaming a member
        /// breaks exchange with a side that still uses the old name.
        /// </summary>
        [DataMember]
        public eTask TaskState { get; set; }

        [DataMember]
        public string ProjectPath { get; set; }

        [DataMember]
        public string XFolderPath { get; set; }

        /// <summary>
        /// The document index as text, written with the invariant culture so the digits read the
        /// same on every machine, e.g. index 3 becomes "3"; open batch, online learning and fuzzy
        /// search leave it untouched.
        /// </summary>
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

        /// <summary>
        /// No InitFor method sets it, so it stays scmNone (0) unless assigned directly.
        /// </summary>
        [DataMember]
        public eBatchCloseMode BatchModeState { get; set; }

        [DataMember]
        public bool TrackActionItems { get; set; }

        [DataMember]
        public string TrackingFilename { get; set; }

        /// <summary>
        /// The InitFor methods do not create it; MetricsExtensions.StartNew builds a list holding
        /// one TaskMetrics, and until one is assigned the member is null.
        /// </summary>
        [DataMember]
        public List<IMetrics> Metrics { get; set; }

        /// <summary>
        /// Null unless assigned, since no InitFor method creates it.
        /// </summary>
        [DataMember]
        public ProcessedInfo ProcessedInfo { get; set; }

        /// <summary>
        /// Defaults to Success (0), so a task whose ErrorCode was never set reads as successful.
        /// </summary>
        [DataMember]
        public eReturnCode ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The five change flags from here on start false, and the InitFor methods neither set nor
        /// clear them.
        /// </summary>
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

        /// <summary>The project configuration set the engine opens the project with.</summary>
        [DataMember]
        public string ConfigurationSet { get; set; }

        public void InitForOpenBatch(string xfolderPath, string projectPath, string configurationSet, int serverInstance, string onlineLearningPath)
        {
            Init(eTask.taskOpenBatch, xfolderPath, projectPath, serverInstance, onlineLearningPath);
            ConfigurationSet = configurationSet;
        }

        public void InitForSeparateDocument(string xfolderPath, string projectPath, int serverInstance, int documentIndex, int pageCount, string onlineLearningPath)
        {
            Init(eTask.taskSeparateDocument, xfolderPath, projectPath, serverInstance, onlineLearningPath);
            GlobalDocumentID = documentIndex.ToString(CultureInfo.InvariantCulture);
            PageCount = pageCount;
        }

        public void InitForProcessDocument(string xfolderPath, string projectPath, int serverInstance, int documentIndex,
            bool classify, bool extraction, bool validate, int pageCount, string onlineLearningPath)
        {
            Init(eTask.taskProcessFolderDocument, xfolderPath, projectPath, serverInstance, onlineLearningPath);
            GlobalDocumentID = documentIndex.ToString(CultureInfo.InvariantCulture);
            Classify = classify;
            Extraction = extraction;
            Validate = validate;
            PageCount = pageCount;
        }

        public void InitForProcessDocument(string xfolderPath, string projectPath, string configurationSet, int serverInstance, int documentIndex,
            bool classify, bool extraction, bool validate, int pageCount, string onlineLearningPath)
        {
            // Runs the whole setup of the overload without a configuration set and then adds the
            // set, so both overloads fill the same members.
            InitForProcessDocument(xfolderPath, projectPath, serverInstance, documentIndex, classify, extraction, validate, pageCount, onlineLearningPath);
            ConfigurationSet = configurationSet;
        }

        public void InitForOnlineLearning(string xfolderPath, string projectPath, int serverInstance, string onlineLearningPath)
        {
            Init(eTask.taskOnlineLearning, xfolderPath, projectPath, serverInstance, onlineLearningPath);
        }

        public void InitForPdfGeneration(string xfolderPath, string projectPath, int serverInstance, int documentIndex, string pdfSettings, string onlineLearningPath)
        {
            Init(eTask.taskPdfGeneration, xfolderPath, projectPath, serverInstance, onlineLearningPath);
            GlobalDocumentID = documentIndex.ToString(CultureInfo.InvariantCulture);
            Data = pdfSettings;
        }

        /// <summary>
        /// The database's name travels in Data and the search words as the first row of DbData,
        /// where the engine's result rows come back.
        /// </summary>
        public void InitForFuzzySearch(string projectPath, string databaseName, string[] searchWords, int maxResultRows, int serverInstance, string onlineLearningPath)
        {
            // A fuzzy search works on no batch folder, so XFolderPath is null.
            Init(eTask.taskFuzzySearch, null, projectPath, serverInstance, onlineLearningPath);
            Data = databaseName;
            // The words become the only row, e.g. {"Smith", "Berlin"} gives DbData = {{"Smith",
            // "Berlin"}}.
            DbData = new[] { searchWords };
            MaxResultRows = maxResultRows;
        }

        private void Init(eTask taskState, string xfolderPath, string projectPath, int serverInstance, string onlineLearningPath)
        {
            TaskState = taskState;
            XFolderPath = xfolderPath;
            ProjectPath = projectPath;
            ServerInstance = serverInstance;
            OnlineLearningPath = onlineLearningPath;
        }
    }

    /// <summary>What the engine changed in the batch.</summary>
    public class ModifiedInfo
    {
        /// <summary>
        /// Unlike SchedulerTask this class has no DataContract attributes, and two names differ
        /// from the matching task members (DocumentsStructureModified vs DocumentStructureModified,
        /// DocumentClassChanged vs DocumentsClassChanged), so copying between them must pair these
        /// by hand.
        /// </summary>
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
        /// <summary>
        /// E.g. TotalPageCount 10 and ProcessedPageCount 7 mean three pages were not processed.
        /// </summary>
        [DataMember]
        public int TotalPageCount { get; set; }

        [DataMember]
        public int ProcessedPageCount { get; set; }
    }

    /// <summary>The kinds of task.</summary>
    [DataContract]
    public enum eTask
    {
        /// <summary>
        /// Without explicit values the members number 0 to 7 in the order shown; serialization uses
        /// the names, but code that stores or compares the numbers depends on this order.
        /// </summary>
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
        [EnumMember] Error = 1,
        [EnumMember] SysError = 2
    }
}
