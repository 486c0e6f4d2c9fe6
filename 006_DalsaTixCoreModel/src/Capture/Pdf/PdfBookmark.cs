/*
 * Data-contract record for one PDF bookmark, holding its text, color and page index.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Pdf
{
    [DataContract]
    public class PdfBookmark
    {
        #region Constructor

       /// <summary>
        /// Constructs a new <see cref="PdfBookmark"/> object.
        /// </summary>
        public PdfBookmark() { Initialize(); }

        #endregion

        #region Public Properties

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public int PageIndex{ get; set; }

        #endregion

        #region DataContract Overrides

        private void Initialize() 
        { 
            this.Text = string.Empty;
            this.Color = Color.Empty;
            // A new instance starts from these defaults: empty text, Color.Empty and page index
            // -1.
            this.PageIndex = -1;
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook reapplies Initialize before
        /// members are read. Members missing from the payload then keep the defaults rather than
        /// null or zero.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing(StreamingContext context) { this.Initialize(); }
        // ReSharper restore UnusedParameter.Local

        #endregion
    }
}
