/*
 * Carries one checklist item across the SDK's data contract and maps it to and from the core
 * model's ChecklistItem of the same name. The constructor creates empty Identity, Category and
 * LastModifiedUser objects. Both conversion methods dereference these three objects without a null
 * check, so each must be non-null when converting. ConvertToCoreModel builds a new core object,
 * while ConvertFromCoreModel writes into the existing nested objects in place. Only Identity and
 * DisplayText raise PropertyChanged; the other properties change silently.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Checklists;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistItem

    /// <summary>
    /// The Name and Namespace fixed here, together with each member's Name and Order, define the
    /// wire shape, so changing any of them changes the XML that existing clients and stored data
    /// expect.
    /// </summary>
    [DataContract(Name = "ChecklistItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistItem : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Checklists.ChecklistItem>
    {
        #region properties

        #region Id

        /// <summary>
        /// IsRequired = false lets a message omit this member. DataContractSerializer does not run
        /// the constructor, so an omitted Identity, Category or LastModifiedUser deserializes as
        /// null rather than as the empty object the constructor makes.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        #endregion Id

        #region Identity

        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public ChecklistItemIdentity Identity
        {
            get { return this.identity; }
            // Stores the value and raises the event on every set, even when the new identity is
            // the same reference as the old one.
            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        #endregion Identity

        #region Description

        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        #endregion Description

        #region DisplayText

        [DataMember(Name = "DisplayText", Order = 4, IsRequired = false)]
        public string DisplayText
        {
            get { return this.displayText; }
            set
            {
                this.displayText = value;
                this.OnPropertyChanged("DisplayText");
            }
        }

        #endregion DisplayText

        #region LastModifiedDate

        /// <summary>
        /// A value type, so an instance that was never converted from the core model holds
        /// DateTime.MinValue here.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        #endregion LastModifiedDate

        #region LastModifiedUser

        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        #endregion LastModifiedUser

        #region Category

        [DataMember(Name = "Category", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        #endregion Category

        #region Position

        [DataMember(Name = "Position", Order = 8, IsRequired = false)]
        public short Position { get; set; }

        #endregion Position

        #endregion properties

        private ChecklistItemIdentity identity;
        private string displayText;

        public ChecklistItem()
        {
            // Assigned through the property, so PropertyChanged fires for Identity here, though no
            // handler can be attached yet during construction.
            this.Identity = new ChecklistItemIdentity();
            this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
            this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot leave the call with a null delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds elements the serializer received that this contract does not define, so they are
        /// written back out when the object is serialized again.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }
        #endregion IExtensibleDataObject Members

        #region Convert methods

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ChecklistItem instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Checklists.ChecklistItem ConvertToCoreModel()
        {
            // Id, Description, DisplayText, LastModifiedDate and Position are assigned directly,
            // and the three identity members are converted. Identity goes through
            // ChecklistItemIdentity.ConvertToCoreModel, which creates a fresh core identity on
            // each call.
            DalsaTix.Core.Model.Checklists.ChecklistItem baseObject =
                new DalsaTix.Core.Model.Checklists.ChecklistItem
                {
                    Id = this.Id,
                    Identity = this.Identity.ConvertToCoreModel(),
                    Category = this.Category.ConvertToCoreModel(),
                    Description = this.Description,
                    DisplayText = this.DisplayText,
                    LastModifiedDate = this.LastModifiedDate,
                    LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel(),
                    Position = this.Position
                };

            return baseObject;

        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Checklists.ChecklistItem coreModelObject)
        {
            // The argument is validated before any property of this instance is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            // Nested objects are updated in place rather than replaced, so code holding this
            // item's Identity sees the new Id and Name and gets the identity's own Name change,
            // while this item raises no Identity change.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.Description = coreModelObject.Description;
            // Set through its setter, so every conversion raises PropertyChanged for DisplayText,
            // even when the text is unchanged.
            this.DisplayText = coreModelObject.DisplayText;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            this.Position = coreModelObject.Position;
        }
        #endregion Convert methods

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //INotifyPropertyChanged Members
    }
    #endregion
}
