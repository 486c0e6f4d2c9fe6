/*
 * Data contract bundling exported processes with capture project data in one payload; both
 * collections start empty rather than null.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Capture;

    [DataContract]
    public class ExportedProcessData
    {

        #region Constructors

        public ExportedProcessData()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public ExportedProcessCollection ExportedProcessCollection { get; set; }

        [DataMember]
        public CaptureProjectDataCollection CaptureProjectDataCollection { get; set; }

        #endregion Public properties

        #region Private methods
        /// <summary>
        /// Called from the constructor and, through OnDeserializing, before deserialized members
        /// are assigned, so a payload that omits either collection still yields an empty one, while
        /// a payload that includes it replaces the instance made here.
        /// </summary>
        private void Initialize()
        {
            this.ExportedProcessCollection = new ExportedProcessCollection();
            this.CaptureProjectDataCollection = new CaptureProjectDataCollection();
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
