/*
 * Carries the criteria for querying audit entries across a data-contract boundary: a set of audit
 * types, a from/to date range, a flag for the time part of the upper bound, and a category and
 * level. Construction and deserialization both run Initialize, so AuditTypes starts as an empty
 * collection rather than null.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Model.Audit
{
    [DataContract]
    public class AuditEntriesFilter
    {
        #region === [ Constructors/Destructors ] =========================================

        public AuditEntriesFilter()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public AuditTypeCollection AuditTypes { get; set; }

        [DataMember]
        public DateTime FromDateTime { get; set; }

        [DataMember]
        public DateTime ToDateTime { get; set; }

        [DataMember]
        public bool IgnoreTimeInToDateTime { get; set; }

        [DataMember]
        public AuditEntryCategory Category { get; set; }

        [DataMember]
        public AuditEntryLevel Level { get; set; }

        private void Initialize()
        {
            // Only AuditTypes gets a value here, so the two dates keep DateTime.MinValue and the
            // two enums keep their zero value unless they are set or supplied.
            this.AuditTypes = new AuditTypeCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not call the constructor, so this hook creates the empty
            // collection before members are read; a payload that carries AuditTypes replaces it.
            Initialize();
        }

        #endregion
    }
}
