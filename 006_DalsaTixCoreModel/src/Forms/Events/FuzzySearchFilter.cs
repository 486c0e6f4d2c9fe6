/*
 * Holds one fuzzy search condition pairing a field name with the text to filter on, as a data
 * contract with no XML conversion of its own. Initialize has an empty body, so both properties
 * start as null whether the object comes from the constructor or from deserialization.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class FuzzySearchFilter
    {
        public FuzzySearchFilter()
        {
            Initialize();
        }

        /// <summary>
        /// Column name.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string FilterText { get; set; }

        #region Private Methods

        private void Initialize()
        {           
        }

        #endregion

        #region Serialization/Deserialization Methods

        /// <summary>
        /// Runs before members are read during data-contract deserialization, keeping the same
        /// setup path as the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion





    }
}
