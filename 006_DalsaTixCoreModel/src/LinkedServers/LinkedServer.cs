/*
 * Describes a link from the current server to a target server as a data contract: an identity, a
 * target URL held as a plain string, link settings, flags for password changes on either side, and
 * a reporting flag. The constructor and the deserialization hook both run Initialize, so a new or
 * incoming object starts with its own fresh Identity and Settings.
 */
namespace DalsaTix.Core.Model.LinkedServers
{
    #region Using Directives

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    [DataContract]
    public class LinkedServer
    {
        #region Constructors

        public LinkedServer()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public LinkedServerIdentity Identity { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "this is ok")]
        public string TargetUrl { get; set; }

        [DataMember]
        public LinkedServerSettings Settings { get; set; }

        [DataMember]
        public bool CurrentServerPasswordChanged { get; set; }

        [DataMember]
        public bool TargetServerPasswordChanged { get; set; }

        [DataMember]
        public bool SendReportingData { get; set; }

        private void Initialize()
        {
            this.Identity = new LinkedServerIdentity();
            this.Settings = new LinkedServerSettings();

            this.SendReportingData = false;
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so this hook runs Initialize
        /// before members are read; a payload that omits SendReportingData leaves it false, and one
        /// that omits Identity or Settings leaves the fresh empty objects.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
