/*
 * Pairs a DataSet of result tables with a DASParamValueCollection of named values; the DataSet
 * writes its own schema and data when serialized, and either property left null is sent as a nil
 * element.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    using System.Data;

    [DataContract]
    public class StoredProcResults
    {
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "ResultSet is valid for us.")]
        public DataSet Resultset { get; set; }

        [DataMember]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
        public DASParamValueCollection outParamInfo { get; set; }
    }
}
