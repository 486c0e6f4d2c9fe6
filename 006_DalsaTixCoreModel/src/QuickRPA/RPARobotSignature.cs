/*
 * Describes a robot's contract: its name, its description and the data models for its input and
 * output. Initialize runs from the constructor and before deserialization. It gives Name an empty
 * string and both data models empty instances, while Description stays null unless it is set.
 * ToString shows only the name.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    #region namespaces

    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Server;

    #endregion

    [DataContract]
    public class RPARobotSignature
    {
        public RPARobotSignature()
        {
            Initialize();
        }

        #region Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DataModel InputDataModel { get; set; }

        [DataMember]
        public DataModel OutputDataModel { get; set; }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "Name:{0}",
                this.Name);
        }

        #endregion

        #region Private Methods 

        private void Initialize()
        {
            this.Name = string.Empty;
            // The input and output models start as two separate instances, so filling one does not
            // change the other.
            this.InputDataModel = new DataModel();
            this.OutputDataModel = new DataModel();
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
