/*
 * Holds an id and name pair serialized as a data contract, with both strings starting empty
 * whether the object comes from the constructor or from deserialization.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    [DataContract]
    public class FormatterIdentity
    {
        #region Constructor

        public FormatterIdentity()
        {
            this.Initialize();
        }

        #endregion Constructor

        #region Properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        #endregion Properties

        #region Overrides

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }

        #endregion Overrides

        #region Private Methods

        private void Initialize()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        #endregion Private Methods

        #region Data Contract Hooks

        /// <summary>
        /// Deserialization skips the constructor, so this sets both strings to empty before members
        /// are read; a member absent from the data stays empty instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { this.Initialize(); }

        #endregion Data Contract Hooks
    }
}
