using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Configuration for the CCMInteractiveSession integration block that defines where data from the CCMDocumentAction was stored.
    /// </summary>
    [DataContract(Name = "CCMInteractiveSessionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMInteractiveSessionSettings :
        ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionSettings>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCMInteractiveSessionSettings class.
        /// </summary>
        public CCMInteractiveSessionSettings()
        {
        }

        #endregion Constructors


        #region INotifyPropertyChanged members

        /// <summary>
        /// Notifies when a property has changed within the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region Properties

        /// <summary>
        /// Every setter assigns and raises PropertyChanged even when the value is unchanged,
        /// because there is no equality check.
        /// </summary>
        private bool storePack;
        /// <summary>
        /// Indicates if the Document Pack will be persisted to the back end system
        /// </summary>
        [DataMember(Name = "StorePack", Order = 1, IsRequired = false)]
        public bool StorePack
        {
            get
            {
                return this.storePack;
            }

            set
            {
                this.storePack = value;
                this.OnPropertyChanged("StorePack");
            }
        }

        private string packId;
        /// <summary>
        /// The Id of the Document Pack that is generated.
        /// </summary>
        [DataMember(Name = "PackId", Order = 2, IsRequired = false)]
        public string PackId
        {
            get
            {
                return this.packId;
            }

            set
            {
                this.packId = value;
                this.OnPropertyChanged("PackId");
            }
        }

        private short modeOfOperation;
        /// <summary>
        /// Indicates what mode of operation the affinity templates are being completed for.
        /// </summary>
        [DataMember(Name = "ModeOfOperation", Order = 3, IsRequired = false)]
        public short ModeOfOperation
        {
            get
            {
                return this.modeOfOperation;
            }

            set
            {
                this.modeOfOperation = value;
                this.OnPropertyChanged("ModeOfOperation");
            }
        }

        #endregion Properties

        #region ICoreModelConvertible methods

        public DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionSettings ConvertToCoreModel()
        {
            // The short is cast to CCMModeOfOperation without a range check, so a number that
            // names no defined member passes through as an undefined enum value.
            return new DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionSettings()
            {
                StorePack = this.StorePack,
                PackId = this.PackId,
                ModeOfOperation = (DalsaTix.Core.Model.Enumerations.CCMModeOfOperation)this.ModeOfOperation
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMInteractiveSessionSettings coreModelObject)
        {
            // coreModelObject must not be null. The check runs before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assigning through the setters raises PropertyChanged once for each copied value,
            // three events per call.
            this.StorePack = coreModelObject.StorePack;
            this.PackId = coreModelObject.PackId;
            // Narrowed to short. In the default unchecked context a value outside -32768 to 32767
            // would wrap rather than throw.
            this.ModeOfOperation = (short)coreModelObject.ModeOfOperation;
        }
        #endregion ICoreModelConvertible methods
        #region Protected methods

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName"> PropertyName</param>

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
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
