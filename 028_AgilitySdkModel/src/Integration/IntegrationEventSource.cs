/*
 * Carries an event source's identity, event categories, miscellaneous data and folder id across
 * the web service contract, and maps them to and from the core model's event source.
 * ConvertToCoreModel builds a fresh core object and passes each non-null part through that part's
 * own converter, appending collection items to the collections the new core object already holds.
 * ConvertFromCoreModel works the other way: it replaces a part with a new SDK object only when the
 * core side has that part, so a null core part leaves the current value in place. Only the
 * EventMiscData setter raises PropertyChanged.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// The Web Services interface configuration parameters describing the event source systems that can perform interface services.
    /// </summary>
    [DataContract(Name = "IntegrationEventSource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventSource
        : IExtensibleDataObject
        , INotifyPropertyChanged
        , ICoreModelConvertible<Cor.IntegrationEventSource>
    {
        #region data
        private IntegrationDataCollection eventMiscData;
        /// <summary>
        /// Holds members the data contract serializer read but this type does not declare, so they
        /// survive a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region constructor
        /// <summary>
        /// IntegrationEventSource Constructor.
        /// </summary>
        public IntegrationEventSource()
        {
            // Every member starts non-null here, but the data contract serializer does not run
            // this constructor, so a deserialized instance can still hold nulls; that is why both
            // converters check each member.
            this.Identity = new IntegrationEventSourceIdentity();
            this.EventCategories = new IntegrationEventCategoryCollection();
            // This goes through the setter and raises PropertyChanged, though no handler can be
            // attached yet.
            this.EventMiscData = new IntegrationDataCollection();
        }
        #endregion

        #region events
        /// <summary>Property has changed event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets Event Categories.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "EventCategories", Order = 2, IsRequired = false)]
        public IntegrationEventCategoryCollection EventCategories { get; set; }

        /// <summary>
        /// Gets or sets Identity.
        /// </summary>
        [DataMemberAttribute(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationEventSourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the misc event source information. 
        /// </summary>
        [DataMemberAttribute(Name = "EventMiscData", Order = 3, IsRequired = false)]
        public IntegrationDataCollection EventMiscData
        {
            get
            {
                return this.eventMiscData;
            }

            set
            {
                this.eventMiscData = value;
                // Raised on every assignment, even when the same collection is assigned again,
                // since no equality check is made.
                this.OnPropertyChanged("EventMiscData");
            }
        }
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMemberAttribute(Name = "FolderId", Order = 4, IsRequired = false)]
        public string FolderId { get; set; }
        /// <summary>
        /// Gets or sets ExtensionData.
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
        #endregion

        #region interface methods         
        /// <summary>
        /// Convert from Sdk to Core Model.
        /// </summary>
        /// <returns>Core IntegrationEventSource.</returns>
        public Cor.IntegrationEventSource ConvertToCoreModel()
        {
            Cor.IntegrationEventSource coreModelObject = new Cor.IntegrationEventSource();

            // A null SDK member is skipped, leaving whatever the new core object holds by default.
            if (this.Identity != null)
            {
                coreModelObject.Identity = new Cor.IntegrationEventSourceIdentity();
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            if (this.EventMiscData != null)
            {
                // The converted items are added one by one to the core object's own collection
                // rather than replacing that collection.
                foreach (var setting in this.EventMiscData.ConvertToCoreModel())
                {
                    coreModelObject.EventMiscData.Add(setting);
                }
            }

            if (this.EventCategories != null)
            {
                foreach (var eventCategory in this.EventCategories.ConvertToCoreModel())
                {
                    coreModelObject.EventCategories.Add(eventCategory);
                }
            }

            // Copied as is, including null.
            coreModelObject.FolderId = this.FolderId;

            return coreModelObject;
        }

        /// <summary>
        /// Convert from Core to Sdk Model.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(Cor.IntegrationEventSource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Need to be sure that we don't carryover the prior list since we don't know the client type
            if (coreModelObject.EventMiscData != null)
            {
                // The assignment raises PropertyChanged before the core items are converted into
                // the new collection, so a handler sees the collection before it is filled.
                this.EventMiscData = new IntegrationDataCollection();
                this.EventMiscData.ConvertFromCoreModel(coreModelObject.EventMiscData);
            }

            // When the core identity is null the current Identity is kept, so a reused instance
            // can carry an identity from an earlier conversion.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new IntegrationEventSourceIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.EventCategories != null)
            {
                this.EventCategories = new IntegrationEventCategoryCollection();
                this.EventCategories.ConvertFromCoreModel(coreModelObject.EventCategories);
            }

            // Unlike the other members, FolderId is always overwritten, even with null.
            this.FolderId = coreModelObject.FolderId;
        }
        #endregion

        #region private methods
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
