/*
 * Holds one record as its column values, kept as strings in positional order, plus a float
 * confidence score. Both are data members, and the constructor sets no defaults.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract()]
    public class FuzzyRecordItem
    {

        #region Constructor
        /// <summary>
        /// Columns stays null until it is assigned, so readers must handle a missing array.
        /// </summary>
        public FuzzyRecordItem()
        {
        }
        #endregion

        #region Columns Property
        /// <summary>
        /// The FuzzyRecordItem columns.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Should be property")]
        [DataMember()]
        public string[] Columns { get; set; }
        #endregion

        #region Confidence Property
        /// <summary>
        /// The FuzzyRecordItem confidence.
        /// </summary>
        [DataMember()]
        public float Confidence { get; set; }
        #endregion

    }
}
