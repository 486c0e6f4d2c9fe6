/*
 * Carries a node summary across a data-contract boundary and converts it to and from the core
 * model's NodeSummary type. The summary holds an identity, library-item flag and name, a
 * dependent-optional flag, an embedded process and an automatic-activity flag. The constructor
 * creates empty Identity and EmbeddedProcess objects so the conversion methods can fill them in
 * place. ConvertToCoreModel builds a fresh core object, while ConvertFromCoreModel overwrites this
 * instance. Setters of the field-backed properties raise PropertyChanged through one shared
 * helper.
 */
namespace Agility.Sdk.Model.Nodes
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Core.Model.Nodes;

    /// <summary>
    /// The contract name and namespace give the serialized form its identity, so changing either
    /// stops peers that use the current contract from matching it.
    /// </summary>
    [DataContract(Name = "NodeSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeSummary : IExtensibleDataObject,
        INotifyPropertyChanged,
        ICoreModelConvertible<DalsaTix.Core.Model.Nodes.NodeSummary>
    {
        /// <summary>
        /// Holds serialized members that match no DataMember here, so a read followed by a write
        /// keeps them instead of dropping them.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;
        private NodeIdentity identity;
        private ProcessIdentity embeddedProcess;
        private bool isDependentNodeOptional;
        private string libraryItemName;
        private bool isLibraryItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeSummary"/> class.
        /// </summary>
        public NodeSummary()
        {
            // Both conversion methods call members on Identity without a null check, so a new
            // instance always starts with one.
            this.Identity = new NodeIdentity();
            this.EmbeddedProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Raised only by the five field-backed setters; IsAutomaticActivity and ExtensionData
        /// never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Order values 1 to 6 fix the element sequence on the wire, and IsRequired false lets a
        /// message without this element still deserialize.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public NodeIdentity Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                // The event fires on every assignment, even when the new value equals the old one.
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        [DataMember(Name = "IsLibraryItem", Order = 2, IsRequired = false)]
        public bool IsLibraryItem
        {
            get
            {
                return this.isLibraryItem;
            }
            set
            {
                this.isLibraryItem = value;
                this.OnPropertyChanged("IsLibraryItem");
            }
        }

        [DataMember(Name = "LibraryItemName", Order = 3, IsRequired = false)]
        public string LibraryItemName
        {
            get
            {
                return this.libraryItemName;
            }
            set
            {
                this.libraryItemName = value;
                this.OnPropertyChanged("LibraryItemName");
            }
        }

        [DataMember(Name = "IsDependentNodeOptional", Order = 4, IsRequired = false)]
        public bool IsDependentNodeOptional
        {
            get
            {
                return this.isDependentNodeOptional;
            }
            set
            {
                this.isDependentNodeOptional = value;
                this.OnPropertyChanged("IsDependentNodeOptional");
            }
        }

        [DataMember(Name = "EmbeddedProcess", Order = 5, IsRequired = false)]
        public ProcessIdentity EmbeddedProcess
        {
            get
            {
                return this.embeddedProcess;
            }
            set
            {
                this.embeddedProcess = value;
                this.OnPropertyChanged("EmbeddedProcess");
            }
        }

        /// <summary>
        /// Being an auto-property, assigning it raises no PropertyChanged, unlike the members
        /// above.
        /// </summary>
        [DataMember(Name = "IsAutomaticActivity", Order = 6, IsRequired = false)]
        public bool IsAutomaticActivity
        {
            get;
            set;
        }

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region Implementation of ICoreModelConvertible<NodeSummary>

        /// <summary>
        /// Converts the Sdk model to a Core model.
        /// </summary>
        /// <returns>The converted object.</returns>
        public DalsaTix.Core.Model.Nodes.NodeSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Nodes.NodeSummary();

            // Identity is dereferenced directly, while EmbeddedProcess is checked first; when it
            // is null the core object's EmbeddedProcess is simply left unassigned.
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.IsDependentNodeOptional = this.IsDependentNodeOptional;
            coreModelObject.IsLibraryItem = this.IsLibraryItem;
            coreModelObject.LibraryItemName = this.LibraryItemName;
            if (this.EmbeddedProcess != null)
            {
                // Reads the backing field, which holds the same reference the property check just
                // tested.
                coreModelObject.EmbeddedProcess = embeddedProcess.ConvertToCoreModel();
            }

            coreModelObject.IsAutomaticActivity = this.IsAutomaticActivity;

            return coreModelObject;
        }

        /// <summary>
        /// Converts the Core model to an Sdk model.
        /// </summary>
        /// <param name="coreModelObject">The Core model to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.NodeSummary coreModelObject)
        {
            // The check runs before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);

            this.IsDependentNodeOptional = coreModelObject.IsDependentNodeOptional;
            this.IsLibraryItem = coreModelObject.IsLibraryItem;
            this.LibraryItemName = coreModelObject.LibraryItemName;
            // Identity is filled in place rather than replaced, so no PropertyChanged is raised
            // for it, and it must already be non-null. EmbeddedProcess is filled in place when it
            // exists, created when missing, and set to null when the core object has none.
            if (coreModelObject.EmbeddedProcess == null)
            {
                this.EmbeddedProcess = null;
            }
            else
            {
                if (this.EmbeddedProcess == null)
                {
                    // Assigning the new instance raises PropertyChanged for EmbeddedProcess before
                    // it is filled, so a listener at that moment sees an empty ProcessIdentity.
                    // When an existing one is filled in place, no event is raised for it.
                    this.EmbeddedProcess = new ProcessIdentity();
                }

                this.EmbeddedProcess.ConvertFromCoreModel(coreModelObject.EmbeddedProcess);
            }
            this.IsAutomaticActivity = coreModelObject.IsAutomaticActivity;
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
