using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// Transformation server specific instance functionality.
    /// </summary>
    public interface ITransformationTaskExecution
    {
        /// <summary>
        /// The Capture project manager instance.
        /// </summary>
        ICaptureProjectServiceManager CaptureProjectServiceManager { get; }

        /// <summary>
        /// DynamicSpecificKnowledgebaseManager instance.
        /// </summary>
        IDynamicSpecificKnowledgebaseManager DSKBManager { get; }
    }
}
