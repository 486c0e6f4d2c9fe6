/*
 * Carries five boolean options as a serializable data contract and copies them to and from the
 * matching core model object. Four of the flags are backed by private fields and raise
 * PropertyChanged each time they are assigned, while OverwriteDashboard is a plain auto-property.
 * ConvertToCoreModel builds a new core object from the current flags, and ConvertFromCoreModel
 * writes the core values back through the same property setters.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    [DataContract(Name = "DashboardExportImportOptions", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DashboardExportImportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardExportImportOptions>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DashboardExportImportOptions()
        {
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Raised by the setters of the four ExportImport flags on every assignment, even when the
        /// new value equals the old one; OverwriteDashboard and ExtensionData never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Data members
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// Backing fields for the flags that notify; each starts as false on a new instance.
        /// </summary>
        private bool exportImportCategories;
        private bool exportImportCategoryParentage;
        private bool exportImportResources;
        private bool exportImportGroupMembers;

        [DataMember]
        public bool ExportImportCategories
        {
            get
            {
                return exportImportCategories;
            }
            set
            {
                exportImportCategories = value;
                // The field is written before the event fires, so a handler that reads the
                // property sees the new value.
                this.OnPropertyChanged("ExportImportCategories");
            }
        }

        [DataMember]
        public bool ExportImportCategoryParentage
        {
            get
            {
                return exportImportCategoryParentage;
            }
            set
            {
                exportImportCategoryParentage = value;
                this.OnPropertyChanged("ExportImportCategoryParentage");
            }
        }

        [DataMember]
        public bool ExportImportResources
        {
            get
            {
                return exportImportResources;
            }
            set
            {
                exportImportResources = value;
                this.OnPropertyChanged("ExportImportResources");
            }
        }

        [DataMember]
        public bool ExportImportGroupMembers
        {
            get
            {
                return exportImportGroupMembers;
            }
            set
            {
                exportImportGroupMembers = value;
                this.OnPropertyChanged("ExportImportGroupMembers");
            }
        }

        /// <summary>
        /// Unlike the four flags above, this auto-property raises no PropertyChanged, so listeners
        /// are not told when it changes.
        /// </summary>
        [DataMember]
        public bool OverwriteDashboard { get; set; }

        /// <summary>
        /// Holds members found in a serialized payload that this contract does not declare, so a
        /// round trip through the data contract serializer keeps them; it is not copied to or from
        /// the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert the SDK object into a corresponding core object
        /// </summary>
        /// <returns>Core object</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardExportImportOptions ConvertToCoreModel()
        {
            // Copies all five flags; ExtensionData is not carried over to the core object.
            var coreModel = new DalsaTix.Core.Model.Dashboards.DashboardExportImportOptions()
            {
                ExportImportCategories = this.ExportImportCategories,
                ExportImportCategoryParentage = this.ExportImportCategoryParentage,
                ExportImportResources = this.ExportImportResources,
                ExportImportGroupMembers = this.ExportImportGroupMembers,
                OverwriteDashboard = this.OverwriteDashboard,
            };

            return coreModel;
        }

        /// <summary>
        /// Sets the state of the SDK object using the core object
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardExportImportOptions coreModelObject)
        {
            // The check runs before any assignment, so nothing is copied from a null source.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assigning through the properties rather than the fields means listeners get four
            // PropertyChanged events, one per ExportImport flag in this order, while
            // OverwriteDashboard changes silently.
            this.ExportImportCategories = coreModelObject.ExportImportCategories;
            this.ExportImportCategoryParentage = coreModelObject.ExportImportCategoryParentage;
            this.ExportImportResources = coreModelObject.ExportImportResources;
            this.ExportImportGroupMembers = coreModelObject.ExportImportGroupMembers;
            this.OverwriteDashboard = coreModelObject.OverwriteDashboard;
        }
        #endregion

        private void OnPropertyChanged(string propertyExportImportCategories)
        {
            // Reading the delegate into a local first means a handler removed by another thread
            // between the null test and the call cannot cause a null dereference.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyExportImportCategories);
                handler(this, e);
            }
        }
    }
}
