// Stand-in for the native extraction engine (Galtarix.Server.Extraction.ExtractionServer) that
// the extraction process wraps, which is not in the tree. It is compiled into ExtractionProcess.exe.
// Licence activation always fails here, and without an activated licence every document task is
// refused, as the engine refuses it.
using System;
using System.Collections.Generic;
using Galtarix.Cascade.Project;
using Galtarix.Mailroom.Shared.Action;
using Galtarix.Server.Scheduler.Interface;

namespace Galtarix.Server.Extraction
{
    public delegate void ProcessedPagesHandler(int processedPageCount);

    public class ExtractionServer
    {
        private bool _licensed;
        private int _maximumRecognitionProcesses = 1;

        /// <summary>Raised with the number of pages processed by a document task.</summary>
        public event ProcessedPagesHandler ProcessedPages;

        public List<IMetrics> Metrics { get; set; }

        public void ActivateLicense(string imageCode, string xDocCode, string projectCode, string recognizerCode)
        {
            _licensed = false;
            throw new InvalidOperationException("The licence codes could not be activated.");
        }

        public void AssignLicenseStringToProject(string licenseString)
        {
            RequireLicense();
        }

        public void SetMaximumRecognitionProcesses(int count)
        {
            if (count < 1)
                throw new ArgumentOutOfRangeException("count", count, "At least one recognition process is needed.");

            _maximumRecognitionProcesses = count;
        }

        public void SupportHighAvailability(bool support, int maxRetrySeconds, int milliSecondsBetweenTries)
        {
        }

        public void FireBatchOpen(string projectPath, string xFolderPath, ref ModifiedInfo modifiedInfo, ref List<ActionItem> actionItems,
            bool trackActionItems, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void ProcessFolder(string projectPath, string xFolderPath, ref ModifiedInfo modifiedInfo, ref List<ActionItem> actionItems,
            bool trackActionItems, int serverInstance, bool extraction, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void SeparateDocument(string projectPath, string xFolderPath, string documentId, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void ProcessFolderDocument(string projectPath, string xFolderPath, string documentId, bool classify, bool extraction,
            bool validate, bool emptyActivationCodes, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
            ProcessedPages?.Invoke(0);
        }

        public void OnlineLearning(string projectPath, string xFolderPath, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void GeneratePdf(string projectPath, string xFolderPath, string documentId, string pdfSettings, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public string[][] FuzzySearch(string projectPath, string searchText, string[] fields, int maxResultRows, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
            return new string[0][];
        }

        public void FireBatchClose(string projectPath, string xFolderPath, CscBatchCloseMode closeMode, ref ModifiedInfo modifiedInfo,
            ref List<ActionItem> actionItems, bool trackActionItems, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void LoadProject(string projectPath, int serverInstance, string onlineLearningPath)
        {
            RequireLicense();
        }

        public void UnloadProject()
        {
        }

        public void Deinitialize()
        {
            _licensed = false;
        }

        private void RequireLicense()
        {
            if (!_licensed)
                throw new InvalidOperationException("The extraction engine has no activated licence.");
        }
    }
}
