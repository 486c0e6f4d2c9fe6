using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.GIT;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.Factories
{
    /// <summary>
    /// Class that instantiates a new instance of a communicator according to
    /// the integration site summary type.
    /// </summary>
    [DataContract]
    public static class SourceControlCommunicatorFactory
    {
        /// <summary>
        /// Used to create a communicator suitable for a given instance of
        /// IntegrationSiteSummary.
        /// </summary>
        /// <param name="communicatorType">The type of communicator to create.</param>
        /// <returns>An instance of ISourceControlCommunicator.</returns>
        /// <exception cref="ExceptionHandler">
        /// If GetType() of provided instance is unsupported.
        /// </exception>
        public static ISourceControlCommunicator CreateCommunicator(SourceControlCommunicatorType communicatorType = SourceControlCommunicatorType.GIT)
        {
            // Git is the only supported type.
            ISourceControlCommunicator communicator = null;

            if (communicatorType == SourceControlCommunicatorType.Git)
            {
                communicator = new GITCommunicator();
            }
            else
            {
                // Every type other than Git is rejected as an unsupported user error.
                throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedIntegrationType, null);
            }

            return communicator;
        }
    }
}
