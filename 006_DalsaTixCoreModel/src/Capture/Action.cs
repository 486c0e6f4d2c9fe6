/*
 * Defines a serializable capture action that carries a name, an action type and two settings
 * objects, one for image processing and one for separation and classification. Both settings
 * objects are created by Initialize. The constructor runs Initialize for normal construction. The
 * OnDeserializing callback runs it before DataContractSerializer fills the members, because that
 * serializer does not call constructors.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Diagnostics;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract(Name = "Action")]
    [XmlRoot(ElementName = "Action")]
    [DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}, Status = {Status}, Shared = {IsShared}, #DocGroups = {DocumentGroups.Count}")]
    public class Action
    {
        #region Constructor
        public Action()
        {
            Initialize();
        }

        #endregion

        #region Data Members

        [DataMember(Name = "Name", Order = 1, IsRequired = true)]
        public string Name { get; set; }


        /// <summary>
        /// The data contract writes this as ActionType, while XmlSerializer writes it as an
        /// unqualified Type element, so the two formats use different names for the same value.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 3, IsRequired = true)]
        [XmlElement("Type", Form = XmlSchemaForm.Unqualified)]
        public CpuServerActionType ActionType { get; set; }

        /// <summary>
        /// IsRequired makes DataContractSerializer throw a SerializationException when this element
        /// is missing from the incoming data.
        /// </summary>
        [DataMember(Name = "ImageProcessingActivitySettings", Order = 4, IsRequired = true)]
        public ImageProcessingActivitySettings ImageProcessingActivitySettings { get; set; }

        [DataMember(Name = "SeparationClassificationCaptureActivitySettings", Order = 5, IsRequired = true)]
        public SeparationClassificationCaptureActivitySettings SeparationClassificationCaptureActivitySettings { get; set; }
        #endregion

        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            ImageProcessingActivitySettings = new ImageProcessingActivitySettings();
            SeparationClassificationCaptureActivitySettings = new SeparationClassificationCaptureActivitySettings();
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
            Initialize();
        }
        #endregion
    }
}
