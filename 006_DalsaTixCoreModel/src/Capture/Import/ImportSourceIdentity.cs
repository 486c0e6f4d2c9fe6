/*
 * Pairs an Id with a name, and both start as empty strings. Initialize also runs before data
 * contract deserialization, because that path skips the constructor, so members absent from the
 * payload stay empty rather than null.
 */
namespace DalsaTix.Core.Model.Capture.Import
{
    using DalsaTix.Core.Model.Resources;
    using System.Globalization;
    using System.Runtime.Serialization;

    [DataContract]
    public class ImportSourceIdentity
    {
        public ImportSourceIdentity()
        {
            this.Initialize();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }

        private void Initialize()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
