using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Carries a single page index for transfer.
    /// </summary>
    [DataContract]
    public class PageIndex
    {
        #region C'tor(s)

        public PageIndex()
        {
            Initialize();
        }

        #endregion

        /// <summary>
        /// Defaults to zero when omitted; nothing here checks the range.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
