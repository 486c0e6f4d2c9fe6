using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.Zenderex;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Integration.Factories
{
    /// <summary>
    /// Factory class to create an <see cref="IKapowCommunicator"/> instance based on the Communication Type.
    /// </summary>
    [DataContract]
    public static class KapowCommunicatorFactory
    {
        /// <summary>
        /// Creates the communicator.
        /// </summary>
        /// <param name="type">The <see cref="KapowCommunicationType"/> to create.</param>
        /// <returns>An <see cref="IKapowCommunicator"/> instance.</returns>
        /// <exception cref="ExceptionHandler">If an unknown <see cref="KapowCommunicationType"/> is passed.</exception>
        public static IKapowCommunicator CreateCommunicator(KapowCommunicationType type)
        {
            // Picks the Kapow communicator that matches the communication type.
            IKapowCommunicator communicator = null;

            switch (type)
            {
                case KapowCommunicationType.Rest:
                    communicator = new KapowRestCommunicator();
                    break;
                case KapowCommunicationType.DotNet:
                    communicator = new KapowDotNetCommunicator();
                    break;
                default:
                    // Types without a case here are rejected as unsupported user errors.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedIntegrationType, null);
            }

            return communicator;
        }
    }
}
