using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model;


namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Represents a grouping of documents in CCM, similar to a Document Package in TaldeRo.
    /// </summary>
    [DataContract(Name = "CCMPack", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentPack :
        ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDocumentPack>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCMDocumentPack class.
        /// </summary>
        public CCMDocumentPack()
        {
            // Both members start empty, so either conversion method can be called before
            // Identity and DocumentTemplates are assigned.
            this.DocumentTemplates = new CCMDocumentTemplateIdentityCollection();
            this.Identity = new CCMDocumentPackTemplateIdentity();
        }

        /// <summary>
        /// Gives empty values to optional members that were absent from the message.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (this.documentTemplates == null)
            {
                this.documentTemplates = new CCMDocumentTemplateIdentityCollection();
            }

            if (this.identity == null)
            {
                this.identity = new CCMDocumentPackTemplateIdentity();
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        /// <summary>
        /// Notifies when a property has changed within the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region Properties

        /// <summary>
        /// Members of this class travel under the contract name CCMPack, so renaming the class does
        /// not change what clients see.
        /// </summary>
        private CCMDocumentPackTemplateIdentity identity;

        /// <summary>
        /// The identity of the pack (id and name).
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public CCMDocumentPackTemplateIdentity Identity
        {
            get
            {
                return this.identity;
            }

            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        private CCMDocumentTemplateIdentityCollection documentTemplates;

        /// <summary>
        /// A collection of document identities.
        /// </summary>
        [DataMember(Name = "DocumentTemplates", Order = 2, IsRequired = false)]
        public CCMDocumentTemplateIdentityCollection DocumentTemplates
        {
            get
            {
                return this.documentTemplates;
            }

            set
            {
                this.documentTemplates = value;
                this.OnPropertyChanged("DocumentTemplates");
            }
        }
        #endregion Properties

        #region ICoreModelConvertible methods

        public DalsaTix.Core.Model.Integration.CCM.CCMDocumentPack ConvertToCoreModel()
        {
            var pack = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentPack();
            pack.Identity = this.Identity.ConvertToCoreModel();

            // Template identities are converted and appended in enumeration order, which keeps the
            // SDK order in the core pack, whose constructor leaves DocumentTemplates null.
            pack.DocumentTemplates = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentityCollection();
            foreach (var template in this.DocumentTemplates)
            {
                var coreIdentity = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity();
                coreIdentity = template.ConvertToCoreModel();

                pack.DocumentTemplates.Add(coreIdentity);
            }

            return pack;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDocumentPack coreModelObject)
        {
            // coreModelObject must not be null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity and DocumentTemplates are filled in place from the core object. Their
            // setters are not called, so no PropertyChanged is raised for either.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.DocumentTemplates.ConvertFromCoreModel(coreModelObject.DocumentTemplates);
        }
        #endregion ICoreModelConvertible methods
        #region Protected methods

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName"> PropertyName</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy means an unsubscribe on another thread between the check and the call
            // cannot null the delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion Protected methods
    }
}
