using System;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.Settings;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel
{
    /// <summary>
    /// What a KTT step runs with: the transformation project and its knowledge base, the
    /// classification group the activity names, and the PDF settings of a PDF generation. The
    /// activity's settings parser fills it; disposing it frees the knowledge base it holds locked.
    /// </summary>
    public class KTTExecutionConfig : IDisposable
    {
        public TransformationProjectData TransformationProject { get; set; }

        public DynamicSpecificKnowledgebaseData DSKB { get; set; }

        public string ClassificationGroupId { get; set; }

        public double ClassificationGroupVersion { get; set; }

        public string ClassificationGroupName { get; set; }

        public string ClassificationGroupCategoryId { get; set; }

        public string ClassificationGroupCategoryName { get; set; }

        public bool IsKttSeparationEnabled { get; set; }

        public PdfDocumentSettings PdfDocumentSettings { get; set; }

        public PdfProfileSettings PdfProfileSettings { get; set; }

        public void Dispose()
        {
            if (DSKB != null)
            {
                DSKB.MarkAsFree();
                DSKB = null;
            }
        }
    }
}
