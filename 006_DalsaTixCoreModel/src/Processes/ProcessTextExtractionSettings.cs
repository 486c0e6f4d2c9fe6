/*
 * Data contract for PDF text extraction settings: an extraction mode, a string of word separation
 * characters and a page limit, with defaults applied by Initialize on construction and before
 * deserialization.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ProcessTextExtractionSettings
    {
        #region Constructors

        public ProcessTextExtractionSettings()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public Model.Enumerations.ExtractionBehaviorType PdfTextExtractionMode { get; set; }

        [DataMember]
        public string PdfTextWordSeparationChars { get; set; }

		/// <summary>
		/// Optional on the wire and not set by Initialize, so a payload without it leaves the value
		/// at 0.
		/// </summary>
		[DataMember(IsRequired = false)]
		public long  PdfTextExtractionMaxNumberOfPages { get; set; }
	

		#endregion Public properties

		#region Private methods


		private void Initialize()
        {
            // A payload that omits either of these elements keeps the default set here; for
            // example, deserializing without PdfTextWordSeparationChars leaves it as /:()-#.
            this.PdfTextExtractionMode = Enumerations.ExtractionBehaviorType.AllText;
            
            this.PdfTextWordSeparationChars = @"/:()-#";
        }

        #endregion Private methods

        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    #endregion item serialization methods
    }
}
