/*
 * Pairs a host name with the Credentials used to reach it, as a data-contract model.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract()]
    public class FuzzyDatabaseHost
    {
        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FuzzyDatabaseHost()
        {
            // These defaults keep Credentials non-null and HostName empty for instances built in
            // code. There is no OnDeserializing hook here, so deserialized instances get only what
            // the data supplies.
            this.Credentials = new DalsaTix.Core.Model.Forms.Events.Credentials();
            HostName = string.Empty;
        }
        #endregion

        #region HostName Property
        /// <summary>
        /// The host name.
        /// </summary>
        [DataMember()]
        public string HostName { get; set; }
        #endregion

        #region Credentials Property
        [DataMember()]
        public DalsaTix.Core.Model.Forms.Events.Credentials Credentials { get; set; }
        #endregion

    }
}
