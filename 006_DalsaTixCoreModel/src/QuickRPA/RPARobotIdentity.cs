/*
 * Identifies an RPA robot by name for data-contract serialization. Initialize sets Name to an
 * empty string from the constructor and before deserialization, so a new or partly deserialized
 * instance never holds a null Name. ToString yields "Name:Robot1" for a robot named Robot1.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    #region namespaces

    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class RPARobotIdentity
    {
        public RPARobotIdentity()
        {
            Initialize();
        }

        #region Properties

        [DataMember]
        public string Name { get; set; }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return String.Format(
                CultureInfo.InvariantCulture,
                "Name:{0}",
                this.Name); 
        }
        #endregion

        #region Private Methods 

        private void Initialize()
        {
            this.Name = string.Empty;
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
