namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Navigation;

    /// <summary>
    /// Provides data specific to dynamcally built sdk verification forms.
    /// </summary>
    [DataContract(Name = "BuildVerificationFormData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BuildVerificationFormData : BuildFormData, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The list of nodes to include in the verification form.
        /// </summary>
        private CaptureActivityNodeHelperCollection nodes;

        /// <summary>
        /// The Navigation to use for the form.
        /// </summary>
        private NavigationMenuIdentity navigation;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildVerificationFormData"/> class.
        /// </summary>
        public BuildVerificationFormData()
        {
            // Nodes starts non-null so ConvertFromCoreModel can convert into it.
            // DataContractSerializer skips constructors, so a deserialized instance has
            // Nodes only if the payload carries it.
            this.Nodes = new CaptureActivityNodeHelperCollection();
        }

        /// <summary>
        /// Gets or sets the list of nodes to include in the verification form.
        /// </summary>
        [DataMember(Name = "Nodes", Order = 1, IsRequired = false)]
        public CaptureActivityNodeHelperCollection Nodes
        {
            get
            {
                return this.nodes;
            }

            set
            {
                this.nodes = value;
                this.OnPropertyChanged("Nodes");
            }
        }

        /// <summary>
        /// Gets or sets the Navigation to use for the form.
        /// </summary>
        [DataMember(Name = "Navigation", Order = 2, IsRequired = false)]
        public NavigationMenuIdentity Navigation
        {
            get
            {
                return this.navigation;
            }

            set
            {
                this.navigation = value;
                this.OnPropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Gets or sets the position to display the navigation action in the primary action bar.
        /// </summary>
        [DataMember(Name = "NavigationPosition", Order = 3, IsRequired = false)]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the text to display in the navigation menu in place of the standard menu item text.
        /// </summary>
        [DataMember(Name = "NavigationMenuText", Order = 4, IsRequired = false)]
        public string NavigationMenuText { get; set; }

        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>A Core Model instance</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            var buildValidationFormData =
                new DalsaTix.Core.Model.Forms.BuildForms.BuildVerificationFormData();

            // Convert the base class
            buildValidationFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildVerificationFormData)this.ConvertToCoreModel(buildValidationFormData);

            // With Nodes null, no nodes are sent.
            if (this.Nodes != null)
            {
                foreach (var item in this.Nodes.ConvertToCoreModel())
                {
                    // The core list is created lazily on the first converted node. An empty Nodes
                    // therefore leaves the core Nodes exactly as the base conversion left it.
                    if (buildValidationFormData.Nodes == null)
                    {
                        buildValidationFormData.Nodes = new DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelperCollection();
                    }

                    buildValidationFormData.Nodes.Add(item);
                }
            }

            // Navigation, position and menu text travel together. Without a navigation the other
            // two keep their core defaults.
            if (this.Navigation != null)
            {
                buildValidationFormData.Navigation = this.Navigation.ConvertToCoreModel();
                buildValidationFormData.NavigationPosition = this.NavigationPosition;
                buildValidationFormData.NavigationMenuText = this.NavigationMenuText;
            }

            return buildValidationFormData;
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">A Core Model instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This is null when the argument is a different core form type.
            var buildVerificationFormData =
                coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildVerificationFormData;

            // Convert the base class
            base.ConvertFromCoreModel(coreModelObject);

            // The nodes are converted into the collection created by the constructor, or into a
            // new one when deserialization left it null.
            if (this.Nodes == null)
            {
                this.Nodes = new CaptureActivityNodeHelperCollection();
            }

            this.Nodes.ConvertFromCoreModel(buildVerificationFormData.Nodes);
            // The existing instance is reused so references to it stay valid. After this block
            // Navigation is never null.
            if (this.Navigation == null)
            {
                this.Navigation = new NavigationMenuIdentity();
            }

            this.Navigation.ConvertFromCoreModel(buildVerificationFormData.Navigation);
            // Copied back regardless of whether a navigation came with the core object.
            this.NavigationPosition = buildVerificationFormData.NavigationPosition;
            this.NavigationMenuText = buildVerificationFormData.NavigationMenuText;
        }
    }
}
