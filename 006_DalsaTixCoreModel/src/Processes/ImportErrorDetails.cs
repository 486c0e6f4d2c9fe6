/*
 * Data contract reporting an import failure for one item: its identifier, name, numeric version
 * and the error text.
 */
namespace DalsaTix.Core.Model.Processes
{
    using DalsaTix.Core.Model;
    using System.Runtime.Serialization;

    [DataContract]
    public class ImportErrorDetails
    {
        #region Constructors

        public ImportErrorDetails()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Version is a double that Initialize does not set, so a payload without it deserializes
        /// as 0 rather than null.
        /// </summary>
        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string Error { get; set; }

        #endregion Public properties

        #region Private methods

        private void Initialize()
        {
        }

        #endregion Private methods

        #region item serialization methods

        /// <summary>
        /// The serializer skips the constructor, so this hook runs Initialize for deserialized
        /// instances.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
