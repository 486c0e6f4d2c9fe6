using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DocumentFields
    {
        #region Constructor
        public DocumentFields()
        {
            // Initialize sets nothing.
            Initialize();
        }
        #endregion

        #region Data Members

        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// DocumentId and this collection stay null unless they are assigned or present in the
        /// payload.
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection ReturnedDocumentFields { get; set; }

        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion
        #region On Desrializing
        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Because Initialize is empty, this leaves members absent from the payload as null.
            Initialize();
        }
        #endregion
    }
}
