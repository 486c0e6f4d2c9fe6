/*
 * Pairs a robot identity with an icon held as a string, for data-contract serialization.
 * Initialize runs from the constructor and before deserialization. So when a payload omits these
 * members, RobotIdentity is still a non-null empty identity and IconAsBase64 an empty string.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RPARobotSummary
    {
        public RPARobotSummary()
        {
            Initialize();
        }

        #region Data members

        [DataMember]
        public RPARobotIdentity RobotIdentity { get; set; }

        [DataMember]
        public string IconAsBase64 { get; set; }

        #endregion

        #region Private Methods 

        private void Initialize()
        {
            this.IconAsBase64 = string.Empty;
            this.RobotIdentity = new RPARobotIdentity();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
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
