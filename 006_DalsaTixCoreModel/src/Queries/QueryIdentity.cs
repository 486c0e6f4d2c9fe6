/*
 * Identifies a query by Id, Name and QueryType. Both strings start empty and the type starts at
 * All, after construction and again before deserialization, so omitted members read as those
 * values. Instances sort by Name alone, and ToString prints all three fields using the invariant
 * culture.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Output data container for queries.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    public class QueryIdentity : IComparable<QueryIdentity>
    {
        private void Initialize()
        {
            Name = string.Empty;
            Id = string.Empty;
            QueryType = QueryType.All;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #region Constructors

        public QueryIdentity() { Initialize(); }
        #endregion Constructors

        #region Properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public QueryType QueryType { get; set; }

        #endregion Properties

        /// <summary>
        /// The argument goes to the validator before anything is compared. Comparison is ordinal
        /// and ignores case, and Id and QueryType play no part, so queries named "Open" and "open"
        /// compare as 0.
        /// </summary>
        public int CompareTo(QueryIdentity other)
        {
            ArgumentValidator.ValidateForNotNull("other", other);
            return String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, QueryType:{2}", Id, Name, QueryType);
        }
    }

}
