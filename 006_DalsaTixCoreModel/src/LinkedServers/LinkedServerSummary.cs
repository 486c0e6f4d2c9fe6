/*
 * A slimmer view of a linked server that holds only its identity and target URL, with the same
 * constructor and deserialization setup as LinkedServer.
 */
namespace DalsaTix.Core.Model.LinkedServers
{
    #region Using Directives

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    [DataContract]
    public class LinkedServerSummary
    {
        #region Constructors

        public LinkedServerSummary()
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

        private void Initialize()
        {
            this.Identity = new LinkedServerIdentity();
        }

        /// <summary>
        /// Runs before members are read, since the serializer skips constructors; if the payload
        /// has no Identity, a fresh empty one stays in place.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
