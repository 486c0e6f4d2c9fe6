/*
 * Holds a site identity and three variable identities for distributing a signed document package,
 * and maps them to and from the matching core settings object. Every property setter raises
 * PropertyChanged after storing its value. The constructor fills all four members through those
 * setters, so a new instance never starts with a null member. Both conversion methods work member
 * by member and skip any SDK member that has been set to null.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Integration.CCM
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SignDocDistributionSettings")]
    public class SignDocDistributionSettings : ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.SignDocDistributionSettings>
    {
        /// <summary>
        /// Raised through OnPropertyChanged after each property assignment. This includes the four
        /// assignments in the constructor, but those happen before any handler can be attached, so
        /// they notify no one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private IntegrationSiteIdentity2 garrotixSite;
        private VariableIdentity signedPdf;
        private VariableIdentity packageId;
        private VariableIdentity packageState;

        /// <summary>
        /// The assignments go through the property setters, not the backing fields, so each one
        /// also runs OnPropertyChanged.
        /// </summary>
        public SignDocDistributionSettings()
        {
            this.SignedPdf = new VariableIdentity();
            this.PackageId = new VariableIdentity();
            this.PackageState = new VariableIdentity();
            this.GarrotixSite = new IntegrationSiteIdentity2();
        }

        /// <summary>
        /// The setter raises PropertyChanged even when the new value is the same object or null. A
        /// null value makes both conversion methods skip this member.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Ok")]
        [DataMember(Order = 1, IsRequired = false, Name = "GarrotixSite")]
        public IntegrationSiteIdentity2 GarrotixSite
        {
            get
            {
                return this.garrotixSite;
            }

            set
            {
                this.garrotixSite = value;
                this.OnPropertyChanged("GarrotixSite");
            }
        }

        [DataMember(Order = 2, IsRequired = false, Name = "SignedPdf")]
        public VariableIdentity SignedPdf
        {
            get
            {
                return this.signedPdf;
            }

            set
            {
                this.signedPdf = value;
                this.OnPropertyChanged("SignedPdf");
            }
        }

        [DataMember(Order = 3, IsRequired = false, Name = "PackageId")]
        public VariableIdentity PackageId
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

        [DataMember(Order = 4, IsRequired = false, Name = "PackageState")]
        public VariableIdentity PackageState
        {
            get
            {
                return this.packageState;
            }

            set
            {
                this.packageState = value;
                this.OnPropertyChanged("PackageState");
            }
        }

        /// <summary>
        /// Builds a new core object on each call. Any SDK identity that is null is skipped, so the
        /// matching core member keeps the core object's initial value.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.SignDocDistributionSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.SignDocDistributionSettings();

            if (this.GarrotixSite != null)
            {
                coreModelObject.GarrotixSite = this.GarrotixSite.ConvertToCoreModel();
            }

            if (this.SignedPdf != null)
            {
                coreModelObject.SignedPdf = this.SignedPdf.ConvertToCoreModel();
            }

            if (this.PackageId != null)
            {
                coreModelObject.PackageId = this.PackageId.ConvertToCoreModel();
            }

            if (this.PackageState != null)
            {
                coreModelObject.PackageState = this.PackageState.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts into the existing identity objects in place instead of creating new ones. The
        /// null check applies only to the SDK member; the core member is passed on as it is. If an
        /// SDK member is null, its core value is ignored and the member stays null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.SignDocDistributionSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (this.GarrotixSite != null)
            {
                this.GarrotixSite.ConvertFromCoreModel(coreModelObject.GarrotixSite);
            }

            if (this.SignedPdf != null)
            {
                this.SignedPdf.ConvertFromCoreModel(coreModelObject.SignedPdf);
            }

            if (this.PackageId != null)
            {
                this.PackageId.ConvertFromCoreModel(coreModelObject.PackageId);
            }

            if (this.PackageState != null)
            {
                this.PackageState.ConvertFromCoreModel(coreModelObject.PackageState);
            }
        }

        /// <summary>
        /// The handler is checked for null before it is invoked, so raising the event with no
        /// subscribers does nothing. The sender is always this instance.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }
    }
}
