/*
 * Identifies a checklist item by Id and Name and maps that pair to and from the core model's
 * ChecklistItemIdentity. ConvertToCoreModel returns a new core object holding both values, while
 * ConvertFromCoreModel overwrites both on this instance. Only Name raises PropertyChanged; Id is a
 * plain auto-property with no notification.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Checklists;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistItemIdentity
    [DataContract(Name = "ChecklistItemIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistItemIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>
    {
        private string name;

        public ChecklistItemIdentity()
        {
        }

        /// <summary>
        /// Copies only Id from the source, so the new instance's Name and ExtensionData start as
        /// null and no event subscribers are carried over.
        /// </summary>
        public ChecklistItemIdentity(ChecklistItemIdentity checklistItemIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistItemIdentity", checklistItemIdentity);
            this.Id = checklistItemIdentity.Id;
        }

        #region properties

        #region Id

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        #endregion Id

        #region Name

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        [Identity]
        public string Name
        {
            get { return this.name; }
            // Raises the event on every set, including the one ConvertFromCoreModel performs, even
            // if the name has not changed.
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        #endregion Name

        #endregion properties

        #region ICoreModelConvertible methods

        /// <summary>
        /// Convert this sdk model object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ChecklistItemIdentity instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Checklists.ChecklistItemIdentity ConvertToCoreModel()
        {
            // A new core object is built on each call, so the caller owns it and edits to it do
            // not flow back into this instance.
            DalsaTix.Core.Model.Checklists.ChecklistItemIdentity baseObject
                = new DalsaTix.Core.Model.Checklists.ChecklistItemIdentity();

            baseObject.Id = this.Id;
            baseObject.Name = this.Name;

            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object ChecklistItemIdentity</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistItemIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Id is assigned first and silently. The Name assignment after it is what notifies
            // listeners, so by the time they run both values already hold the new data.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion ICoreModelConvertible methods

        #region IExtensibleDataObject Members

        /// <summary>
        /// Elements from deserialization that this contract does not define are kept here for
        /// reserialization. The copy constructor does not carry them over.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #endregion IExtensibleDataObject Members

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The local copy guards against the last subscriber being removed between the null
            // check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion INotifyPropertyChanged Members

    }
    #endregion
}
