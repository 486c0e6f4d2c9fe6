using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Integration.CCM;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Represents output of the compose activity with its data backbone.
    /// </summary>
    [DataContract(Name = "CCMComposeActivityOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMComposeActivityOutput : ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityOutput>
    {
        #region Constructor

        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing. A message
        /// without these members therefore leaves both fields null, not empty.
        /// </summary>
        public CCMComposeActivityOutput()
        {
            this.dataBackboneXml = string.Empty;
            this.packageId = string.Empty;
        }
        #endregion


        #region Public members

        /// <summary>
        /// Raised when property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// String representation of the XML data backbone.
        /// </summary>
        [DataMember(Name = "DataBackboneXml", Order = 1, IsRequired = false)]
        public string DataBackboneXml
        {
            get { return this.dataBackboneXml; }
            set
            {
                this.dataBackboneXml = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("DataBackboneXml");
            }
        }
        
        /// <summary>
        /// ID of the package for which data backbone is generated.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 2, IsRequired = false)]
        public string PackageId
        {
            get { return this.packageId; }
            set
            {
                this.packageId = value;
                this.OnPropertyChanged("PackageId");
            }
        }

        #endregion

        #region Conversion methods

        /// <summary>
        /// Converts current instance to core model object.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityOutput ConvertToCoreModel()
        {
            // Strings are copied as they are, so null values pass through to the core object
            // unchanged.
            return new DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityOutput
            {
                DataBackboneXml = this.DataBackboneXml,
                PackageId = this.PackageId,
            };
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityOutput coreModelObject)
        {
            // Throws before any property is assigned, so a null source leaves this instance
            // untouched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Assigning through the properties raises PropertyChanged once for each property, in
            // this order.
            this.DataBackboneXml = coreModelObject.DataBackboneXml;
            this.PackageId = coreModelObject.PackageId;
        }

        #endregion


        /// <summary>
        /// Raises <see cref="PropertyChanged"/> event with specified value.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler that unsubscribes on another thread after the
            // null check from causing a NullReferenceException on invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs arguments = new PropertyChangedEventArgs(propertyName);
                handler(this, arguments);
            }
        }

        #region Private members
        private string dataBackboneXml;
        private string packageId;
        #endregion
    }
}
