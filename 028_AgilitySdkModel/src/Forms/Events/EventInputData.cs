/*
 * Carries an event name plus its list of event inputs across the service boundary as a data
 * contract, and maps both ways to the matching core-model object. ConvertToCoreModel builds a
 * fresh core object, copies the name and appends each input that the collection converts.
 * ConvertFromCoreModel validates its argument, copies the name and has the existing collection
 * fill itself from the core inputs. The constructor creates the collection that both conversions
 * rely on, so they expect EventInputs to be non-null.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    [DataContract(Name = "EventInputData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventInputData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.EventInputData>
    {
        #region Fields

        private ExtensionDataObject extensionDataObjectvalue;

        private string eventName;

        private EventInputCollection eventInputs;

        #endregion Fields

        #region Constructors and Destructors

        public EventInputData()
        {
            EventInputs = new EventInputCollection();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Holds members of incoming data that this contract does not declare, so they are written
        /// back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        [DataMember(Name = "EventName", Order = 1, IsRequired = false)]
        public string EventName
        {
            get
            {
                return eventName;
            }
            set
            {
                eventName = value;
            }
        }

        [DataMember(Name = "EventInputs", Order = 2, IsRequired = false)]
        public EventInputCollection EventInputs
        {
            get
            {
                return eventInputs;
            }
            set
            {
                if (eventInputs != value)
                {
                    eventInputs = value;
                }
            }
        }
        #endregion Public Properties

        #region Methods

        /// <summary>
        ///     Convert this API model into the API object.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.EventInputData ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.Events.EventInputData();
            coreModel.EventName = EventName;
            // Appends into the collection that the new core object already holds instead of
            // assigning one, and requires EventInputs to be non-null.
            foreach (DalsaTix.Core.Model.Forms.Events.EventInput eventInput in
                EventInputs.ConvertToCoreModel())
            {
                coreModel.EventInputs.Add(eventInput);
            }

            return coreModel;
        }

        /// <summary>
        ///     Convert this API model from the API object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.EventInputData coreModelObject)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            EventName = coreModelObject.EventName;
            // Fills the collection this instance already holds rather than replacing it, so
            // EventInputs must be non-null here.
            EventInputs.ConvertFromCoreModel(coreModelObject.EventInputs);
        }

        #endregion Methods
    }
}
