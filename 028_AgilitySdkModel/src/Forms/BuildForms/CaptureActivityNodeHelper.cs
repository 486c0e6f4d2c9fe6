namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Provides data specific to dynamcally built sdk forms.
    /// </summary>
    [DataContract(Name = "CaptureActivityNodeHelper", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CaptureActivityNodeHelper : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper>
    {
        /// <summary>
        /// A field used to store extended data not defined in the data contract
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// The node the activity is associated with.
        /// </summary>
        private NodeSummary node;

        /// <summary>
        /// Whether to use the specific Node for this activity.
        /// </summary>
        private bool useNode;

        /// <summary>
        /// The Process this Node belongs to.
        /// </summary>
        private ProcessIdentity process;

        /// <summary>
        /// The identifying form and version to use with this Node activity.
        /// </summary>
        private FormIdentity formIdentity;

        /// <summary>
        /// An optional category identity.
        /// </summary>
        private CategoryIdentity categoryIdentity;

        /// <summary>
        /// Raised by every DataMember setter. Changes to ExtensionData raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the implementation of the IExtensibleDataObject for this data contract
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version that this type does not declare, so they
            // survive a deserialize and serialize round trip.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Gets or sets the node the activity is associated with.
        /// </summary>
        [DataMember(Name = "Node", Order = 1, IsRequired = false)]
        public NodeSummary Node
        {
            get
            {
                return this.node;
            }

            set
            {
                this.node = value;
                // Fires on every assignment, even when the value is unchanged.
                this.OnPropertyChanged("Node");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the specific Node for this activity, false (the default), to use all Nodes for the activity.
        /// </summary>
        [DataMember(Name = "UseNode", Order = 2, IsRequired = false)]
        public bool UseNode
        {
            get
            {
                return this.useNode;
            }

            set
            {
                this.useNode = value;
                this.OnPropertyChanged("UseNode");
            }
        }

        /// <summary>
        /// Gets or sets the Process this Node belongs to.
        /// </summary>
        [DataMember(Name = "Process", Order = 3, IsRequired = false)]
        public ProcessIdentity Process
        {
            get
            {
                return this.process;
            }

            set
            {
                this.process = value;
                this.OnPropertyChanged("Process");
            }
        }

        /// <summary>
        /// Gets or sets the identifying form and version to use with this Node activity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 4, IsRequired = false)]
        public FormIdentity FormIdentity
        {
            get
            {
                return this.formIdentity;
            }

            set
            {
                this.formIdentity = value;
                this.OnPropertyChanged("FormIdentity");
            }
        }

        /// <summary>
        /// Gets or sets an optional category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 5, IsRequired = false)]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                this.categoryIdentity = value;
                this.OnPropertyChanged("CategoryIdentity");
            }
        }

        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>A Core Model instance</returns>
        public DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper ConvertToCoreModel()
        {
            // This starts from a fresh core object, so nothing from an earlier conversion carries
            // over.
            var activityHelper = new DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper();

            // Node and Process are required here and are dereferenced without a check.
            // FormIdentity and CategoryIdentity are optional and stay unset on the core object
            // when null.
            activityHelper.Node = this.Node.ConvertToCoreModel();
            activityHelper.Process = this.Process.ConvertToCoreModel();
            activityHelper.UseNode = this.UseNode;

            if (this.FormIdentity != null)
            {
                activityHelper.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }

            if (this.CategoryIdentity != null)
            {
                activityHelper.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            return activityHelper;
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">A Core Model instance</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper coreModelObject)
        {
            // Null is rejected before any property changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            var captureProcessActivityNodeHelper = coreModelObject;
            // Existing Node and Process instances are reused so references to them stay valid.
            // Each is created only when missing.
            if (this.Node == null)
            {
                // Assigning raises PropertyChanged for Node before the conversion below fills it,
                // so a listener sees an empty NodeSummary.
                this.Node = new NodeSummary();
            }

            this.Node.ConvertFromCoreModel(captureProcessActivityNodeHelper.Node);
            if (this.Process == null)
            {
                this.Process = new ProcessIdentity();
            }

            this.Process.ConvertFromCoreModel(captureProcessActivityNodeHelper.Process);
            this.UseNode = captureProcessActivityNodeHelper.UseNode;

            if (captureProcessActivityNodeHelper.FormIdentity == null)
            {
                this.FormIdentity = null;
            }
            else
            {
                var formIdentityValue = new FormIdentity();
                formIdentityValue.ConvertFromCoreModel(captureProcessActivityNodeHelper.FormIdentity);
                this.FormIdentity = formIdentityValue;
            }

            if (captureProcessActivityNodeHelper.CategoryIdentity == null)
            {
                this.CategoryIdentity = null;
            }
            else
            {
                var categoryIdentityValue = new CategoryIdentity();
                categoryIdentityValue.ConvertFromCoreModel(captureProcessActivityNodeHelper.CategoryIdentity);
                this.CategoryIdentity = categoryIdentityValue;
            }
        }

        /// <summary>
        /// Send notification that a value has changed for given property
        /// </summary>
        /// <param name="propertyName">Name of the property to notify on has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe on another thread, between the check
            // and the call, cannot leave a null to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                // Event args are built only when someone is listening.
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
