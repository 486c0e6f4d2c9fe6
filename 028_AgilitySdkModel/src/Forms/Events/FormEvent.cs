/*
 * Represents one form event as a WCF data contract: a numeric event type plus a collection of
 * action summaries, convertible to and from the core FormEvent. The constructor gives Actions an
 * empty collection, and ConvertFromCoreModel relies on that when it fills the collection in place.
 * ConvertToCoreModel builds a new core object on each call. The Actions setter raises
 * PropertyChanged through OnPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "FormEvent", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormEvent : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormEvent>
    {
        #region Properties

        #region Member fields

        /// <summary>
        /// This is the backing field for Actions. The constructor sets it through the property, so
        /// it starts as an empty collection.
        /// </summary>
        private FormActionSummaryCollection actions;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Data Contract Members

        /// <summary>
        /// The event type is stored as a short and cast to and from the core FormEventType enum
        /// without a range check. For example, 3 becomes (FormEventType)3 whether or not that value
        /// is a named member.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name = "EventType")]
        public short EventType
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false, Name = "Actions")]
        public FormActionSummaryCollection Actions
        {
            get
            {
                return this.actions;
            }
            set
            {
                this.actions = value;
                this.OnPropertyChanged("Actions");
            }
        }

        /// <summary>
        /// Holds incoming data contract members that this type does not define, so they survive a
        /// deserialize-then-serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public FormEvent()
        {
            // Setting Actions through the property also raises PropertyChanged, although no
            // handler can be attached yet at this point.
            Actions = new FormActionSummaryCollection();
        }

        #endregion

        #endregion

        #region Methods

        #region SDK to Core

        /// <summary>
        /// Converts the SDK instance to its corresponding Core Model instance.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.FormEvent ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.FormEvent coreModelToReturn = new DalsaTix.Core.Model.Forms.Events.FormEvent();

            if (this.Actions != null)
            {
                // Each converted summary is appended to a core collection that is created on the
                // first item. With no items, core Actions stays as the new object had it.
                foreach (DalsaTix.Core.Model.Forms.Events.FormActionSummary coreModel in (List<DalsaTix.Core.Model.Forms.Events.FormActionSummary>)this.Actions.ConvertToCoreModel())
                {
                    if (coreModelToReturn.Actions == null)
                        coreModelToReturn.Actions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                    ((List<DalsaTix.Core.Model.Forms.Events.FormActionSummary>)coreModelToReturn.Actions).Add(coreModel);
                }
            }

            coreModelToReturn.EventType = (DalsaTix.Core.Model.Enumerations.FormEventType)this.EventType;

            return coreModelToReturn;
        }

        #endregion

        #region Core to SDK

        /// <summary>
        /// Converts the SDK Model object type from its corresponding Core Model object type.
        /// </summary>
        /// <param name="coreModelObject">The object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormEvent coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core side has no actions, the existing SDK collection is left untouched
            // rather than cleared.
            if (coreModelObject.Actions != null)
            {
                // The conversion fills the current collection in place, so this.Actions must be
                // non-null here; the constructor provides that.
                this.Actions.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.FormActionSummary>)coreModelObject.Actions);
            }
            this.EventType = (short)coreModelObject.EventType;
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
