/*
 * Pairs a formatter identity with a 16-bit type code for data contract serialization; Identity
 * starts as a new empty identity after construction or deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    [DataContract]
    public class FormatterSummary
    {
        #region Constructor

        public FormatterSummary()
        {
            this.Initialize();
        }

        #endregion Constructor

        #region Properties

        [DataMember]
        public FormatterIdentity Identity { get; set; }

        [DataMember]
        public Int16 FormatterType { get; set; }

        #endregion Properties

        #region Private Methods

        private void Initialize()
        {
            this.Identity = new FormatterIdentity();
        }

        #endregion Private Methods

        #region Serializer Hooks

        /// <summary>
        /// Runs before members are read because deserialization skips the constructor; incoming
        /// Identity data replaces this default.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { this.Initialize(); }

        #endregion Serializer Hooks
    }
}
