/*
 * Holds what is needed to run a robot: the integration site, project and robot identities, input
 * data as JSON with an optional filter item, and whether several items come back. Initialize runs
 * from the constructor and before deserialization, and creates the three identity objects.
 * InputDataObjectJson and InputDataFilter stay null unless they are supplied.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    #region namespaces

    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Server;

    #endregion

    [DataContract]
    public class RPARobotSettings
    {
        public RPARobotSettings()
        {
            Initialize();
        }

        #region Properties

        [DataMember]
        public IntegrationSiteIdentity SiteIdentity { get; set; }

        [DataMember]
        public RPAProjectIdentity ProjectIdentity { get; set; }

        [DataMember]
        public RPARobotIdentity RobotIdentity { get; set; }

        [DataMember]
        public string InputDataObjectJson { get; set; }

        [DataMember]
        public ProcessDataObjectItem InputDataFilter { get; set; }

        [DataMember]
        public bool MultipleItemsReturned { get; set; }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Prints the input JSON after the "Name:" label, so InputDataObjectJson {"a":1}
            // renders as Name:{"a":1}, and a null value renders as just "Name:".
            return String.Format(
                CultureInfo.InvariantCulture,
                "Name:{0}",
                this.InputDataObjectJson);
        }

        #endregion

        #region Private Methods 

        private void Initialize()
        {
            this.SiteIdentity = new IntegrationSiteIdentity();
            this.RobotIdentity = new RPARobotIdentity();
            this.ProjectIdentity = new RPAProjectIdentity();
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
