/*
 * Data contract for one entity found in text: its text, type and subtype, three numeric scores,
 * its mentions and its linked data. Both lists are created empty by the constructor and again
 * before deserialization, so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nlp
{
    [DataContract]
    public class NamedEntity
    {
        #region Fields
        private void Initialize()
        {
            Mentions = new List<Mention>();
            LinkedData = new List<ILinkedData>();
        }
        #endregion
        #region Constructors
        public NamedEntity() { Initialize(); }
        #endregion
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #region Properties
        #region DataContract Properties
        #region AdvancedProperties
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is valid")]
        public Enumerations.NlpEntityType Type { get; set; }

        [DataMember]
        public Enumerations.NlpEntitySubtype Subtype { get; set; }

        [DataMember]
        public Double Confidence { get; set; }

        [DataMember]
        public Double Salience { get; set; }

        [DataMember]
        public Double Sentiment { get; set; }

        [DataMember]
        public List<Mention> Mentions { get; set; }

        /// <summary>
        /// Carries no DataMember attribute, so it is left out of data contract serialization and
        /// comes back as the empty list made by Initialize.
        /// </summary>
        public List<ILinkedData> LinkedData { get; set; }
        #endregion
        #endregion
        #endregion
    }
}
