/*
 * Holds a single Source string as a data contract, null until it is set; Initialize runs from both
 * the constructor and the OnDeserializing hook.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class ReportViewerSessionEntity
    {
        public ReportViewerSessionEntity()
        {
            this.Initialize();
        }

        string source;
        [DataMember()]
        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }


        #region Initialization/Constructor
        void Initialize()
        { }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
