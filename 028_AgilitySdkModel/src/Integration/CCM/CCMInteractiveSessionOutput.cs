using Agility.Common.Validation;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Forms;
using Galtarix.TaldeRo.DocumentServices;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Represents the result from running an interactive session of the CCM document action.
    /// </summary>
    [DataContract(Name = "CCMInteractiveSessionOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMInteractiveSessionOutput :
        ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionOutput>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCMInteractiveSessionOutput class.
        /// </summary>
        public CCMInteractiveSessionOutput()
        {
            // A constructed instance starts with an empty Documents collection and an empty
            // DataBackboneXml. DataContractSerializer does not run constructors, so a deserialized
            // instance whose message omits these members holds null instead.
            this.Documents = new EventOutputCollection();
            this.DataBackboneXml = String.Empty;
        }

        #endregion Constructors

        #region INotifyPropertyChanged members

        /// <summary>
        /// Notifies when a property has changed within the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged members
        #region Properties

        private string dataBackboneXml;
        /// <summary>
        /// Data Backbone populated with data from CCM affinity sessions.
        /// </summary>
        [DataMember(Name = "DataBackboneXml", Order = 1, IsRequired = false)]
        public string DataBackboneXml
        {
            get
            {
                return this.dataBackboneXml;
            }

            set
            {
                this.dataBackboneXml = value;
                this.OnPropertyChanged("DataBackboneXml");
            }
        }

        private EventOutputCollection documents;
        /// <summary>
        /// Collection of pages from the documents in this pack.Pages will include the root node pages as well as the pages in the named fragments and the pack id.
        /// </summary>
        [DataMember(Name = "Documents", Order = 2, IsRequired = false)]
        public EventOutputCollection Documents
        {
            get
            {
                return this.documents;
            }

            set
            {
                this.documents = value;
                this.OnPropertyChanged("Documents");
            }
        }

        /// <summary>
        /// FolderId and PackageId share Order 3. DataContractSerializer breaks such ties
        /// alphabetically, so FolderId is written before PackageId.
        /// </summary>
        private string folderId;
        /// <summary>
        /// The Id of the CCM Pack VOS folder.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 3, IsRequired = false)]
        public string FolderId
        {
            get
            {
                return this.folderId;
            }

            set
            {
                this.folderId = value;
                this.OnPropertyChanged("FolderId");
            }
        }

        /// <summary>
        /// PackageId for the Pack.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 3, IsRequired = false)]
        public string PackageId
        {
            get
            {
                return this.packageId;
            }

            set
            {
                this.packageId = value;
                this.OnPropertyChanged("PackageId");
            }
        }

        /// <summary>
        /// This field is declared after its property. Field placement has no effect on the wire,
        /// which follows the DataMember order and names.
        /// </summary>
        private string packageId;
        #endregion Properties

        #region ICoreModelConvertible methods

        public DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionOutput ConvertToCoreModel()
        {
            // Only DataBackboneXml and PackageId cross to the core model. Documents and FolderId
            // are not copied in either direction.
            var output =
                new DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionOutput()
                {
                    DataBackboneXml = this.DataBackboneXml,
                    PackageId = this.PackageId

                };

            return output;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionOutput coreModelObject)
        {
            // coreModelObject must not be null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values go through the setters, so PropertyChanged fires for DataBackboneXml and
            // PackageId. A null from the core model replaces the empty-string default.
            this.DataBackboneXml = coreModelObject.DataBackboneXml;
            this.PackageId = coreModelObject.PackageId;
        }
        #endregion ICoreModelConvertible methods
        #region Protected methods

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName"> PropertyName</param>

        protected void OnPropertyChanged(string propertyName)
        {
            // A local copy of the delegate means an unsubscribe on another thread between the
            // check and the call cannot produce a null reference.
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
