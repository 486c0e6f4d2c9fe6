/*
 * Serializable pair of settings, ClearExisting and InsertIndex, whose defaults are set in one
 * place, Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Pdf
{
    [DataContract]
    public class PdfBookmarksOptions
    {
        #region Constructor

        /// <summary>
        /// Constructs a new <see cref="PdfBookmarksOptions"/> object.
        /// </summary>
        public PdfBookmarksOptions() { Initialize(); }

        #endregion

        #region Public Properties

        [DataMember]
        public bool ClearExisting { get; set; }

        [DataMember]
        public int InsertIndex { get; set; }

        #endregion

        #region DataContract Overrides

        private void Initialize()
        {
            this.ClearExisting = false;
            // Both a new object and a deserialized one whose payload omits these members start
            // with InsertIndex -1 and ClearExisting false.
            this.InsertIndex = -1;
        }

        /// <summary>
        /// Needed because the data-contract serializer creates objects without running the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing(StreamingContext context) { Initialize(); }
        // ReSharper restore UnusedParameter.Local

        #endregion
    }
}
