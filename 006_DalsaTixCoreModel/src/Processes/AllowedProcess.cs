/*
 * Data contract for a process entry: an identifier, name, numeric process type, description, and
 * an image held as a Base64 string alongside its file name.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AllowedProcess
    {
        #region Constructors

        public AllowedProcess()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region public properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short ProcessType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ImageBase64  { get; set; }

        [DataMember]
        public string ImageFileName { get; set; }

        #endregion public properties

        #region Private methods
        private void Initialize()
        {

        }
        #endregion Private methods
        #region item serialization methods

        /// <summary>
        /// The data contract serializer creates instances without calling the constructor, so this
        /// hook runs Initialize before members are read and keeps new and deserialized objects on
        /// the same defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
