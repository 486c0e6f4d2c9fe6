/*
 * Holds a total count of import connections and the latest modification date.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class LatestImportConnections
    {
        [DataMember]
        public int Total { get; set; }

        /// <summary>
        /// Nullable, so having no date can be told apart from a real timestamp.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> LastModifiedDate { get; set; }
    }
}
