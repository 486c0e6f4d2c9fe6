/*
 * Holds the connection settings for an AppFabric cache host: server name, port as text, and the
 * caching library's security mode and protection level, exposed as plain read-write properties
 * with no validation.
 */
using Microsoft.ApplicationServer.Caching;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.TaldeRo.Install.Common
{
    public class AppFabricConfigEntity
    {
        private string serverName;
        /// <summary>
        /// The port is kept as a string and is not parsed or range-checked here.
        /// </summary>
        private string portNum;
        /// <summary>
        /// Until set, both enum fields hold their type's default value.
        /// </summary>
        private DataCacheSecurityMode securityMode;
        private DataCacheProtectionLevel protectionLevel;

        public string ServerName
        {
            get { return this.serverName; }
            set { this.serverName = value; }
        }

        /// <summary>
        /// Stops the spelling rule from flagging "Num" in the property name.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Num",
            Justification = "none")]
        public string PortNum
        {
            get { return this.portNum; }
            set { this.portNum = value; }
        }

        public DataCacheSecurityMode SecurityMode
        {
            get{ return this.securityMode; }
            set {this.securityMode = value; }
        }

        public DataCacheProtectionLevel ProtectionLevel
        {
            get { return this.protectionLevel; }
            set { this.protectionLevel = value; }
        }  
    }
}
