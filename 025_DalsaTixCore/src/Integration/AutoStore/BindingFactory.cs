using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.AutoStore
{
    public sealed class BindingFactory
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since its only members
        /// are static methods and nested types.
        /// </summary>
        private BindingFactory()
        {
        }

        public static string GetProtocolString(AutoStoreAuthenticationType authenticationType)
        {
            string str;
            switch (authenticationType)
            {
                case AutoStoreAuthenticationType.None:
                    str = "net.tcp://";
                    break;
                case AutoStoreAuthenticationType.WindowsAuthentication:
                    str = "net.tcp://";
                    break;
                case AutoStoreAuthenticationType.CertificateAuthentication:
                    str = "net.tcp://";
                    break;
                case AutoStoreAuthenticationType.TakeTest:
                    str = "https://";
                    break;
                default:
                    str = "net.tcp://";
                    break;
            }
            return str;
        }

        /// <summary>
        /// A new binding object is built on every call, so a caller can change its settings without
        /// affecting bindings handed to other callers.
        /// </summary>
        public static Binding GetBinding(AutoStoreAuthenticationType authenticationType)
        {
            Binding binding;
            switch (authenticationType)
            {
                case AutoStoreAuthenticationType.None:
                    binding = new BindingFactory.TcpWithNoAut();
                    break;
                case AutoStoreAuthenticationType.WindowsAuthentication:
                    binding = new BindingFactory.TcpWithWindowsAut();
                    break;
                case AutoStoreAuthenticationType.CertificateAuthentication:
                    binding = new BindingFactory.TcpWithCertificate();
                    break;
                case AutoStoreAuthenticationType.TakeTest:
                    binding = new BindingFactory.TestBinding();
                    break;
                default:
                    binding = new BindingFactory.TcpWithNoAut();
                    break;
            }
            return binding;
        }

        /// <summary>
        /// Uses transport security over TCP with Windows client credentials, and every message is
        /// both encrypted and signed.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Aut", Justification = "The spelling is correct.")]
        private class TcpWithWindowsAut : NetTcpBinding
        {
            public TcpWithWindowsAut()
            {
                // StreamedRequest streams outgoing requests, while replies are still buffered.
                TransferMode = TransferMode.StreamedRequest;
                Security.Mode = SecurityMode.Transport;
                Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
                Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                // 2147483647 equals int.MaxValue, so the received-message limit and the buffer
                // limit are both set to the same 32-bit maximum.
                MaxReceivedMessageSize = 2147483647L;
                MaxBufferSize = int.MaxValue;
                MaxBufferPoolSize = long.MaxValue;
                // These reader quotas raise the limits on string length, bytes per read and XML
                // nesting depth far above the WCF defaults; the same values are repeated in each
                // binding.
                ReaderQuotas.MaxStringContentLength = 20480000;
                ReaderQuotas.MaxBytesPerRead = 40960;
                ReaderQuotas.MaxDepth = 1000000;
                // Both timeouts are 600 seconds, which is ten minutes, and every binding in this
                // class uses the same pair.
                ReceiveTimeout = TimeSpan.FromSeconds(600.0);
                SendTimeout = TimeSpan.FromSeconds(600.0);
            }
        }

        /// <summary>
        /// The transport secures the channel while the client proves itself with a certificate
        /// carried in the message, so, unlike the Windows binding, no transport ProtectionLevel is
        /// set.
        /// </summary>
        private class TcpWithCertificate : NetTcpBinding
        {
            public TcpWithCertificate()
            {
                TransferMode = TransferMode.StreamedRequest;
                Security.Mode = SecurityMode.TransportWithMessageCredential;
                Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                MaxReceivedMessageSize = 2147483647L;
                MaxBufferSize = int.MaxValue;
                MaxBufferPoolSize = long.MaxValue;
                ReaderQuotas.MaxStringContentLength = 20480000;
                ReaderQuotas.MaxBytesPerRead = 40960;
                ReaderQuotas.MaxDepth = 1000000;
                ReceiveTimeout = TimeSpan.FromSeconds(600.0);
                SendTimeout = TimeSpan.FromSeconds(600.0);
            }
        }

        /// <summary>
        /// Applies no security at all; this binding also serves as the fallback for unknown types.
        /// </summary>
        private class TcpWithNoAut : NetTcpBinding
        {
            public TcpWithNoAut()
            {
                Security.Mode = SecurityMode.None;
                TransferMode = TransferMode.StreamedRequest;
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                MaxReceivedMessageSize = 2147483647L;
                MaxBufferSize = int.MaxValue;
                MaxBufferPoolSize = long.MaxValue;
                ReaderQuotas.MaxStringContentLength = 20480000;
                ReaderQuotas.MaxBytesPerRead = 40960;
                ReaderQuotas.MaxDepth = 1000000;
                ReceiveTimeout = TimeSpan.FromSeconds(600.0);
                SendTimeout = TimeSpan.FromSeconds(600.0);
            }
        }

        /// <summary>
        /// Uses WSHttpBinding over HTTPS with no client credential. It sets no TransferMode or
        /// MaxBufferSize because WSHttpBinding does not expose them, so its messages are always
        /// buffered.
        /// </summary>
        private class TestBinding : WSHttpBinding
        {
            public TestBinding()
            {
                Security.Mode = SecurityMode.Transport;
                Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                MaxReceivedMessageSize = 2147483647L;
                MaxBufferPoolSize = long.MaxValue;
                ReaderQuotas.MaxStringContentLength = 20480000;
                ReaderQuotas.MaxBytesPerRead = 40960;
                ReaderQuotas.MaxDepth = 1000000;
                ReceiveTimeout = TimeSpan.FromSeconds(600.0);
                SendTimeout = TimeSpan.FromSeconds(600.0);
            }
        }
    }
}
