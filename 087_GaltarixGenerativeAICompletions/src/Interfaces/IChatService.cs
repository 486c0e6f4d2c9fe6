/*
 * Declares the WCF contract of the worker with three operations. The first runs a completion over
 * images, their text regions and key-value pairs, given field definitions and a configuration. The
 * second builds a narrative text from the same three inputs. The third asks the process to exit.
 */
using System.ServiceModel;
using Galtarix.GenerativeAI.Interfaces.Dtos;

namespace Galtarix.GenerativeAI.Interfaces
{
    /// <summary>
    /// The service of the generative-AI worker process.
    /// </summary>
    [ServiceContract]
    public interface IChatService
    {
        [OperationContract]
        CompletionsResult RunCompletion(byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs, FieldDefinition[] definitions, Configuration configuration);

        [OperationContract]
        string GetNarrativeText(byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs);

        [OperationContract]
        void ExitProcess();
    }
}
