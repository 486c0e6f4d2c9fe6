using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// The configuration for the CCM Output Management Document Action.
    /// </summary>
    [DataContract(Name = "CCMOutputManagementConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMOutputManagementConfiguration :
        ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMOutputManagementConfiguration>
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the CCMOutputManagementConfiguration class.
        /// </summary>
        public CCMOutputManagementConfiguration()
        {
            // A constructed instance starts with an empty recipient collection and a sender. A
            // deserialized one skips this constructor, so either may be null. These are plain
            // auto-properties, and this class raises no PropertyChanged.
            this.Recipients = new CCMRecipientCollection();
            this.Sender = new CCMSender();
        }
        #endregion Constructors

        #region SDK Properties
        /// <summary>
        /// The path to the Import Request XDP file.
        /// </summary>
        [DataMember(Name = "ImportRequestReference", Order = 0, IsRequired = false)]
        public string ImportRequestReference { get; set; }

        /// <summary>
        /// The path to the Import Correspondence XDP file.
        /// </summary>
        [DataMember(Name = "ImportCorrespondenceReference", Order = 1, IsRequired = false)]
        public string ImportCorrespondenceReference { get; set; }

        /// <summary>
        /// A collection of recipients - the recipients are documents. 
        /// There should be a recipient for each document that is part of the pack of documents that is part of the data backbone.
        /// </summary>
        [DataMember(Name = "Recipients", Order = 2, IsRequired = false)]
        public CCMRecipientCollection Recipients { get; set; }

        /// <summary>
        /// The data for the sender (who the mail is being sent on behalf of).
        /// </summary>
        [DataMember(Name = "Sender", Order = 3, IsRequired = false)]
        public CCMSender Sender { get; set; }

        /// <summary>
        /// The branding that we want to be published when an output is delivered.
        /// </summary>
        [DataMember(Name = "Brand", Order = 4, IsRequired = false)]
        public string Brand { get; set; }
        #endregion

        #region ICoreModelConvertible methods
        /// <summary>
        /// Converts the sdk class to a core model class.
        /// </summary>
        /// <returns>Returns a core model corresponding to the CCM primary and secondary detail.</returns>
        public DalsaTix.Core.Model.Integration.CCM.CCMOutputManagementConfiguration ConvertToCoreModel()

        {
            var config = new DalsaTix.Core.Model.Integration.CCM.CCMOutputManagementConfiguration();

            config.ImportCorrespondenceReference = ImportCorrespondenceReference;
            config.ImportRequestReference = ImportRequestReference;

            // A null Sender leaves the core Sender at whatever the core constructor set.
            if (this.Sender != null)
            {
                config.Sender = this.Sender.ConvertToCoreModel();
            }

            if (this.Recipients != null)
            {
                // Recipients are written into the core object's existing collection rather than
                // assigned to it.
                this.Recipients.ConvertCollectionToCoreModel(config.Recipients);
            }

            config.Brand = this.Brand;

            return config;
        }

        /// <summary>
        /// Converts the core model class to a sdk model.
        /// </summary>
        /// <param name="coreModelObject">The core model Output Reference.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMOutputManagementConfiguration coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ImportCorrespondenceReference = coreModelObject.ImportCorrespondenceReference;
            this.ImportRequestReference = coreModelObject.ImportRequestReference;

            // A new CCMSender replaces the current one only when the core object has a sender.
            // Otherwise the current Sender is kept.
            if (coreModelObject.Sender != null)
            {
                this.Sender = new CCMSender();

                this.Sender.ConvertFromCoreModel(coreModelObject.Sender);
            }

            // A new collection filled from the core object replaces Recipients only when the core
            // object has recipients. Otherwise the current Recipients is kept.
            if (coreModelObject.Recipients != null)
            {
                this.Recipients = new CCMRecipientCollection();

                this.Recipients.ConvertFromCoreModel(coreModelObject.Recipients);
            }

            this.Brand = coreModelObject.Brand;
        }
        #endregion ICoreModelConvertible methods
    }
}
