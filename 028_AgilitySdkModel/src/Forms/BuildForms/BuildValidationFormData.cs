namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Navigation;

    /// <summary>
    /// Provides data specific to dynamcally built sdk validation forms.
    /// </summary>
    [DataContract(Name = "BuildValidationFormData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BuildValidationFormData : BuildFormData
    {
        /// <summary>
        /// The list of nodes to include in the validation form.
        /// </summary>
        private CaptureActivityNodeHelperCollection nodes;

        /// <summary>
        /// The Navigation to use for the form.
        /// </summary>
        private NavigationMenuIdentity navigation;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildValidationFormData"/> class.
        /// </summary>
        public BuildValidationFormData()
        {
            // Nodes starts non-null so ConvertFromCoreModel can convert into it.
            // DataContractSerializer does not run constructors, so a deserialized instance
            // holds only what the payload carries.
            this.Nodes = new CaptureActivityNodeHelperCollection();
        }

        /// <summary>
        /// Gets or sets the list of nodes to include in the validation form.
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
                new DalsaTix.Core.Model.Forms.BuildForms.BuildValidationFormData();

            // Convert the base class
            buildValidationFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildValidationFormData)this.ConvertToCoreModel(buildValidationFormData);

            // A null Nodes sends no nodes at all.
            if (this.Nodes != null)
            {
                foreach (var item in this.Nodes.ConvertToCoreModel())
                {
                    // The core collection is created only once at least one node has been
                    // converted. An empty Nodes leaves the core Nodes as the base conversion left
                    // it.
                    if (buildValidationFormData.Nodes == null)
                    {
                        buildValidationFormData.Nodes = new DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelperCollection();
                    }

                    buildValidationFormData.Nodes.Add(item);
                }
            }

            // Position and menu text are sent only together with a navigation.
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
            // This is null when the argument is another core form type.
            var buildValidationFormData =
                coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildValidationFormData;

            // Convert the base class
            base.ConvertFromCoreModel(coreModelObject);

            // This converts into the existing collection, or into a new one when deserialization
            // left it null.
            if (this.Nodes == null)
            {
                this.Nodes = new CaptureActivityNodeHelperCollection();
            }

            this.Nodes.ConvertFromCoreModel(buildValidationFormData.Nodes);
            // An existing Navigation is reused and one is created only when missing, so Navigation
            // is non-null afterwards.
            if (this.Navigation == null)
            {
                this.Navigation = new NavigationMenuIdentity();
            }

            this.Navigation.ConvertFromCoreModel(buildValidationFormData.Navigation);
            // These are copied back unconditionally, even though ConvertToCoreModel sends them
            // only with a navigation.
            this.NavigationPosition = buildValidationFormData.NavigationPosition;
            this.NavigationMenuText = buildValidationFormData.NavigationMenuText;
        }
    }
}
