/*
 * Abstract document execution that adds a transformation project and a
 * DynamicSpecificKnowledgebaseData to DocumentExecution and leaves running it to subclasses.
 */
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
using Galtarix.CEBPM.CPUServer.Core.Projects;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    public abstract class KTTDocumentExecutionAbstract:DocumentExecution
    {
        /// <summary>
        /// Only subclasses can assign this or Dskb, because both setters are protected.
        /// </summary>
        public abstract TransformationProjectData TransformationProject { get; protected set; }
        public abstract DynamicSpecificKnowledgebaseData Dskb { get; protected set; }
        public abstract void Execute(IServiceProcess serviceProcess);
    }
}
