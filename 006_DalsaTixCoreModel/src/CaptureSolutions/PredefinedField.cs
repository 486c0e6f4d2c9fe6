/*
 * Describes one field of a predefined document type: its name, whether it is a table, and its
 * column names. Columns starts as an empty collection both when the object is built and before it
 * is deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Predefined field model class.</summary>
    [DataContract]
    public class PredefinedField
    {
        /// <summary>Constructor</summary>
        public PredefinedField()
        {
            Initialize();
        }

        #region public

        /// <summary>Predefined field name</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>Predefined field IsTable</summary>
        [DataMember]
        public bool IsTable { get; set; }

        /// <summary>Predefined field columns if it is table</summary>
        [DataMember]
        public StringCollection Columns { get; set; }

        #endregion

        #region private

        private void Initialize()
        {
            Name = string.Empty;
            IsTable = false;
            // Columns is created even when IsTable is false, so a plain field reports zero columns
            // instead of null, and code can enumerate it without a null check.
            Columns = new StringCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
