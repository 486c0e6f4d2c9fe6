namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Navigation;

    /// <summary>
    /// Represents <see cref="BuildFormData"/>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Multiview", Justification = "This is OK")]
    [DataContract(Name = "BuildMultiviewFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildMultiviewFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The navigation.
        /// </summary>
        private NavigationMenuIdentity navigation;

        /// <summary>
        /// The multiview form name.
        /// </summary>
        private string multiviewFormName;

        /// <summary>
        /// The multiview menu name.
        /// </summary>
        private string multiviewMenuName;

        /// <summary>
        /// Gets or sets the navigation.
        /// </summary>
        /// <value>
        /// The navigation.
        /// </value>
        [DataMember(Name = "Navigation", Order = 1, IsRequired = false)]
        public NavigationMenuIdentity Navigation
        {
            get
            {
                return this.navigation;
            }

            set
            {
                this.navigation = value;
                // Raised on every set, even when the value is the same.
                this.OnPropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Gets or sets the name of the form of multiview.
        /// </summary>
        /// <value>
        /// The name of the form of multiview.
        /// </value>
        [DataMember(Name = "MultiviewFormName", Order = 2, IsRequired = false)]
        public string MultiviewFormName
        {
            get
            {
                return this.multiviewFormName;
            }

            set
            {
                this.multiviewFormName = value;
                this.OnPropertyChanged("MultiviewFormName");
            }
        }

        /// <summary>
        /// Gets or sets the name of the menu of multiview.
        /// </summary>
        /// <value>
        /// The name of the menu of multiview.
        /// </value>
        [DataMember(Name = "MultiviewMenuName", Order = 3, IsRequired = false)]
        public string MultiviewMenuName
        {
            get
            {
                return this.multiviewMenuName;
            }

            set
            {
                this.multiviewMenuName = value;
                this.OnPropertyChanged("MultiviewMenuName");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of Base form data.
        /// </returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            // Starts from the multiview core subtype so that the base overload fills shared fields
            // into it and the cast on the next line holds.
            DalsaTix.Core.Model.Forms.BuildForms.BuildMultiviewFormData baseFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildMultiviewFormData();
            baseFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildMultiviewFormData)this.ConvertToCoreModel(baseFormData);
            // Without a Navigation the core Navigation is left unset. The two names below are
            // copied even when null.
            if (this.Navigation != null)
            {
                baseFormData.Navigation = this.Navigation.ConvertToCoreModel();
            }

            baseFormData.MultiviewFormName = this.MultiviewFormName;
            baseFormData.MultiviewMenuName = this.MultiviewMenuName;
            return baseFormData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object is expected to be the multiview subtype. The fields below are read
            // from this cast result.
            DalsaTix.Core.Model.Forms.BuildForms.BuildMultiviewFormData baseFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildMultiviewFormData;
            // Base fields are copied before the multiview fields.
            base.ConvertFromCoreModel(coreModelObject);
            if (this.Navigation == null)
            {
                this.Navigation = new NavigationMenuIdentity();
            }

            this.Navigation.ConvertFromCoreModel(baseFormData.Navigation);
            this.MultiviewFormName = baseFormData.MultiviewFormName;
            this.MultiviewMenuName = baseFormData.MultiviewMenuName;
        }
    }
}
