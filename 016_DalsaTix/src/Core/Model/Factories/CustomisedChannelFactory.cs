using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Creates channels to a service whose client endpoint for the contract is configured in a
    /// configuration file of its own (ConfigurationPath) rather than in the program's one; the
    /// file's protected sections are decrypted as it is read.
    /// </summary>
    public class CustomisedChannelFactory<TChannel> : IDisposable
    {
        private readonly ChannelFactory<TChannel> channelFactory;

        /// <summary>
        /// Gets or sets the path of the configuration file read by the factories built next.
        /// </summary>
        public static string ConfigurationPath { get; set; }

        public CustomisedChannelFactory()
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap { ExeConfigFilename = ConfigurationPath };
            System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            // "*" takes the file's client endpoint for the contract.
            channelFactory = new ConfigurationChannelFactory<TChannel>("*", configuration, null);
        }

        public TChannel CreateChannel()
        {
            return channelFactory.CreateChannel();
        }

        public void Dispose()
        {
            if (channelFactory.State == CommunicationState.Faulted)
            {
                channelFactory.Abort();
            }
            else
            {
                channelFactory.Close();
            }
        }
    }
}
