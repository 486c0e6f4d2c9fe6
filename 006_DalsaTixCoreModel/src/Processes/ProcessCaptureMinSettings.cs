/*
 * Data contract for a process's minimal capture settings: text extraction settings, a flag for
 * saving scanned images as a page rendition, and a numeric page rendition value.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ProcessCaptureMinSettings
    {

        #region Constructors

        public ProcessCaptureMinSettings()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region public properties

        [DataMember]
        public ProcessTextExtractionSettings ExtractionSettings { get; set; }

        [DataMember]
        public bool SaveScannedImageAsPageRendition { get; set; }

        [DataMember]
        public short PageRendition { get; set; }

        #endregion public properties

        #region Private methods

        private void Initialize()
        {
            // A new ProcessTextExtractionSettings applies its own defaults in its constructor, so
            // ExtractionSettings starts populated; PageRendition and the flag stay at 0 and false.
            ExtractionSettings = new ProcessTextExtractionSettings();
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
