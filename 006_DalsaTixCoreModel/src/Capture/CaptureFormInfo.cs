using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureFormInfo
    {
        #region Constructor
        public CaptureFormInfo()
        {
            Initialize();
        }
        #endregion

        #region Data Members

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string ClassName { get; set; }
        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            // Both strings start empty rather than null, so reading them without a null check is
            // fine on a fresh or deserialized instance.
            FilePath = string.Empty;
            ClassName = string.Empty;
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
            // Resets before members are read, so a missing member reads back as an empty string.
            Initialize();
        }
        #endregion
    }
}
