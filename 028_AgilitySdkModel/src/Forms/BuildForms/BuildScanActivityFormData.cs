namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Navigation;

    /// <summary>
    /// Represents <see cref="BuildFormData"/>
    /// </summary>
    [DataContract(Name = "BuildScanActivityFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildScanActivityFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The nodes.
        /// </summary>
        private CaptureActivityNodeHelperCollection nodes;

        /// <summary>
        /// The navigation.
        /// </summary>
        private NavigationMenuIdentity navigation;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildScanActivityFormData"/> class.
        /// </summary>
        public BuildScanActivityFormData()
        {
            // Created here so that ConvertFromCoreModel can fill the collection in place.
            // DataContractSerializer does not run constructors, so a deserialized instance has
            // Nodes only if the message carried them.
            this.Nodes = new CaptureActivityNodeHelperCollection();
        }

        /// <summary>
        /// Gets or sets the capture activities.
        /// </summary>
        /// <value>
        /// The capture activities.
        /// </value>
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
                // Raised on every set, including a set to null.
                this.OnPropertyChanged("Nodes");
            }
        }
        
        /// <summary>
        /// Gets or sets the navigation.
        /// </summary>
        /// <value>
        /// The navigation.
        /// </value>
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
        /// Gets or sets the navigation position.
        /// </summary>
        /// <value>
        /// The navigation position.
        /// </value>
        [DataMember(Name = "NavigationPosition", Order = 3, IsRequired = false)]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the navigation menu text.
        /// </summary>
        /// <value>
        /// The navigation menu text.
        /// </value>
        [DataMember(Name = "NavigationMenuText", Order = 4, IsRequired = false)]
        public string NavigationMenuText { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of Base form data.
        /// </returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.BuildForms.BuildScanActivityFormData baseFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildScanActivityFormData();
            baseFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildScanActivityFormData)this.ConvertToCoreModel(baseFormData);
            // The core Nodes collection is created on the first node only. A null or empty Nodes
            // leaves the core collection as its constructor set it.
            if (this.Nodes != null)
            {
                foreach (DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper node in this.Nodes.ConvertToCoreModel())
                {
                    if (baseFormData.Nodes == null)
                    {
                        baseFormData.Nodes = new DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelperCollection();
                    }

                    baseFormData.Nodes.Add(node);
                }
            }

            // Position and menu text go across only together with a navigation. Without one they
            // are dropped even if set.
            if (this.Navigation != null)
            {
                baseFormData.Navigation = this.Navigation.ConvertToCoreModel();
                baseFormData.NavigationPosition = this.NavigationPosition;
                baseFormData.NavigationMenuText = this.NavigationMenuText;
            }

            return baseFormData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object is expected to be the scan activity subtype. The fields below are
            // read from this cast result.
            DalsaTix.Core.Model.Forms.BuildForms.BuildScanActivityFormData baseFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildScanActivityFormData;
            // Base fields are copied before the scan activity fields.
            base.ConvertFromCoreModel(coreModelObject);
            // The nodes are filled into the collection this instance holds, which the constructor
            // creates, or into a new one when deserialization left it null.
            if (this.Nodes == null)
            {
                this.Nodes = new CaptureActivityNodeHelperCollection();
            }

            this.Nodes.ConvertFromCoreModel(baseFormData.Nodes);
            if (this.Navigation == null)
            {
                this.Navigation = new NavigationMenuIdentity();
            }

            this.Navigation.ConvertFromCoreModel(baseFormData.Navigation);
            this.NavigationPosition = (short)baseFormData.NavigationPosition;
            this.NavigationMenuText = baseFormData.NavigationMenuText;
        }
    }
}
