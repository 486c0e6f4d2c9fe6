using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common.Utilities;
using System;
using System.IO;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// Class for helper to create integration
    /// </summary>
    public static class TrimIntegrationHelper
    {
        /// <summary>
        /// Events the type.
        /// </summary>
        public enum EventType
        { 
            /// <summary>
            /// Values are explicit, so reordering or inserting members does not renumber the
            /// existing ones.
            /// </summary>
            CreateFolder = 0, 
            AddDocument = 1,
            DeleteDocument = 2,
            DocumentCheckIn = 3,
            DocumentCheckout = 4,
            DeclareRecord = 5
        }

        /// <summary>
        /// Sends the integration event to the service configured in the integration configuration file.
        /// </summary>
        /// <param name="integrationEvent">The integration event.</param>
        public static void SetupSppWebService(IntegrationEvent integrationEvent)
        {
            // The configuration file must exist before any channel is built. A missing file is
            // reported as a user error with REC_CLIENT_PATH_NOT_FOUND, and nothing is sent.
            string path = RegistryAccessor.TrimConfigFilePath;

            if (!File.Exists(path))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.REC_CLIENT_PATH_NOT_FOUND, null);
            }

            PrepareWCFBindingAndCallHandleEvent(integrationEvent, path);
        }

        /// <summary>
        /// Builds the path of the file in the destination directory.
        /// </summary>
        /// <param name="destinationDirectory">The destination directory.</param>
        /// <param name="destinationFileName">Name of the destination file.</param>
        public static string GetSafePathFileName(string destinationDirectory, string destinationFileName)
        {
            // Any failure here, including a null or empty file name, is rethrown as a fault
            // carrying AGL_API_INVALID_FILE_NAME. The directory is not checked, and a null
            // directory gives "\name" because string concatenation treats null as empty.
            try
            {
                // Check the destination file name
                ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationFileName", destinationFileName);
                
                // Build SafePathFileName
                return destinationDirectory + @"\" + destinationFileName;
            }
            catch (System.Exception ex)
            {
                // Act to log the error, wrap the exception, etc. as needed.
                var fe = ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.AGL_API_INVALID_FILE_NAME, ex, ex.Message), true);

                // Throw the new FaultException
                throw fe;
            }
        }

        /// <summary>
        /// Prepares the WCF binding and calls customer service.
        /// </summary>
        /// <param name="integrationEvent">The integration event.</param>
        /// <param name="path">encrypted path which contain encrypted WCF data.</param>
        private static void PrepareWCFBindingAndCallHandleEvent(IntegrationEvent integrationEvent, string path)
        {
           
            // ConfigurationPath is static, so it must be set before the factory is constructed,
            // and it applies to every later user of this factory type.
            CustomisedChannelFactory<IIntegrationEventService>.ConfigurationPath = path;
            using (CustomisedChannelFactory<IIntegrationEventService> channelFactory = new CustomisedChannelFactory<IIntegrationEventService>())
            {
                var channel = channelFactory.CreateChannel();
                // Each event gets its own factory and channel, and both are disposed as soon as
                // the call returns.
                channel.HandleIntegrationEvent(integrationEvent);
            }
        }

    }
}
