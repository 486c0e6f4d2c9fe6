using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Switches that decide what goes into a process export. DataMember Order fixes element order
    /// on the wire, so reordering or renaming members breaks clients already built against this
    /// contract.
    /// </summary>
    [DataContract(Name = "ProcessExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessExportOptions : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessExportOptions>
    {
        private bool exportResources;
        private bool exportGroupResourceMembers;
        private bool exportResourcesExtensions;
        private bool exportCategories;
        private bool exportDotNetReferencesWithPath;
        private bool withCategoryParentage;

        /// <summary>
        /// constructor
        /// </summary>
        public ProcessExportOptions()
        {
            // These defaults apply only to instances made with new: references with path,
            // ExportType 1, no resources and server variables on. Deserialization skips the
            // constructor, so members missing from a message come out false or 0.
            this.ExportDotNetReferencesWithPath = true;
            this.ExportType = 1;
            this.ExportResources = false;
            this.ExportServerVariables = true;
        }

        /// <summary>
        /// Raised only by setters of properties with backing fields. GeneralizedExport,
        /// ExportCaseFragments, ExportTemplateSkins, ExportType and ExportServerVariables are
        /// auto-properties and raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// If true then child resources referenced by the process will be exported 
        /// along with the process. If false then only the the folders containing
        /// the children will be exported
        /// </summary>
        [DataMember(Name = "ExportResources", Order = 1, IsRequired = false)]
        public bool ExportResources
        {
            get
            {
                return exportResources;
            }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged. That
                // includes ConvertFromCoreModel writing a value that has not changed.
                exportResources = value;
                this.OnPropertyChanged("ExportResources");
            }
        }


        /// <summary>
        /// If true then child resources that are part of a group resource will be exported
        /// If false then only the group resources will be exported and not their members.
        /// </summary>


        [DataMember(Name = "ExportGroupResourceMembers", Order = 2, IsRequired = false)]
        public bool ExportGroupResourceMembers
        {
            get
            {
                return exportGroupResourceMembers;
            }
            set
            {
                exportGroupResourceMembers = value;
                this.OnPropertyChanged("ExportGroupResourceMembers");
            }
        }

        /// <summary>
        /// If true then child resources that are in supported business connectors will also export
        /// their extension resources. Such resources include data capture profiles and 
        /// validation views.
        /// Effective only when ExportResources is true
        /// </summary>
        [DataMember(Name = "ExportResourcesExtensions", Order = 3, IsRequired = false)]
        public bool ExportResourcesExtensions
        {
            get
            {
                return exportResourcesExtensions;
            }
            set
            {
                exportResourcesExtensions = value;
                this.OnPropertyChanged("ExportResourcesExtensions");
            }
        }

        /// <summary>
        /// If true then the category associated with the processes will be exported.
        /// If false then the categories will not be exported.
        /// </summary>
        [DataMember(Name = "ExportCategories", Order = 4, IsRequired = false)]
        public bool ExportCategories
        {
            get
            {
                return exportCategories;
            }
            set
            {
                exportCategories = value;
                this.OnPropertyChanged("ExportCategories");
            }
        }

        /// <summary>
        /// If true, the entire hierarchy of categories is exported along with the category of the process itself.
        /// If false, only the category of the exporting process will be exported.
        /// </summary> 
        [DataMember(Name = "WithCategoryParentage", Order = 5, IsRequired = false)]
        public bool WithCategoryParentage
        {
            get
            {
                return withCategoryParentage;
            }
            set
            {
                withCategoryParentage = value;
                this.OnPropertyChanged("WithCategoryParentage");
            }
        }

        /// <summary>
        /// If true then the activity will be exported in a generalized form that can be used
        /// for cross post installation. If false then the activity will be exported in its default
        /// form.
        /// </summary>
		[DataMember(Name = "GeneralizedExport", Order = 6, IsRequired = false)]
        public bool GeneralizedExport { get; set; }

        /// <summary>
        /// If true, filepaths of .Net references present in a process will be exported along with it. Otherwise, only the names (not fullpath) will be exported.
        /// This setting takes effect only if the target system allows export of the .Net references to be installed via export (configurations in the web.config file).
        /// Otherwise, this setting will be ignored.
        /// </summary>
        [DataMember(Name = "ExportDotNetReferencesWithPath", Order = 7, IsRequired = false)]
        public bool ExportDotNetReferencesWithPath
        {
            get
            {
                return exportDotNetReferencesWithPath;
            }

            set
            {
                exportDotNetReferencesWithPath = value;
                this.OnPropertyChanged("ExportDotNetReferencesWithPath");
            }
        }

        /// <summary>
        /// If true, case fragments associated with the process or another resource being exported will be exported along with it.
        /// </summary>
        [DataMember(Name = "ExportCaseFragments", Order = 8, IsRequired = false)]
        public bool ExportCaseFragments { get; set; }

        /// <summary>
        /// If true, then the template skins referenced in the process being exported will also be exported along with it.
        /// </summary> 
        [DataMember(Name = "ExportTemplateSkins", Order = 9, IsRequired = false)]
        public bool ExportTemplateSkins { get; set; }

        /// <summary>
        /// Type of the process export such as Full Process/Activity/Template.
        /// </summary> 
        [DataMember(Name = "ExportType", Order = 10, IsRequired = false)]
        public short ExportType { get; set; }

		/// <summary>
		/// If true, all Server-variables referenced by the process are also exported; if false, the Server variables are not exported along with the process.
		/// </summary>
		[DataMember(Name = "ExportServerVariables", Order = 11, IsRequired = false)]
		public bool ExportServerVariables { get; set; }
		#region IExtensibleDataObject Members


		public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public virtual DalsaTix.Core.Model.Processes.ProcessExportOptions ConvertToCoreModel()
        {
            // Every member is mapped one to one. A new option must be added here and in
            // ConvertFromCoreModel, or it does not cross in that direction.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessExportOptions();
            coreModelObject.ExportCaseFragments = this.ExportCaseFragments;
            coreModelObject.ExportCategories = this.ExportCategories;
            coreModelObject.ExportDotNetReferencesWithPath = this.ExportDotNetReferencesWithPath;
            coreModelObject.ExportGroupResourceMembers = this.ExportGroupResourceMembers;
            coreModelObject.ExportResources = this.ExportResources;
            coreModelObject.ExportResourcesExtensions = this.ExportResourcesExtensions;
			coreModelObject.ExportServerVariables = this.ExportServerVariables;
            coreModelObject.ExportTemplateSkins = this.ExportTemplateSkins;
            // Cast without a check: any short reaches the core model as is, even one with no
            // matching ProcessExportType member.
            coreModelObject.ExportType = (DalsaTix.Core.Model.Enumerations.ProcessExportType)this.ExportType;
            coreModelObject.GeneralizedExport = this.GeneralizedExport;
            coreModelObject.WithCategoryParentage = this.WithCategoryParentage;

            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessExportOptions coreModelObject)
        {
            // Both conversions are virtual. An override that does not call the base skips every
            // member mapped here.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ExportCaseFragments = coreModelObject.ExportCaseFragments;
            this.ExportCategories = coreModelObject.ExportCategories;
            this.ExportDotNetReferencesWithPath = coreModelObject.ExportDotNetReferencesWithPath;
            this.ExportGroupResourceMembers = coreModelObject.ExportGroupResourceMembers;
            this.ExportResources = coreModelObject.ExportResources;
            this.ExportResourcesExtensions = coreModelObject.ExportResourcesExtensions;
            this.ExportServerVariables = coreModelObject.ExportServerVariables;
			this.ExportTemplateSkins = coreModelObject.ExportTemplateSkins;
            // If the core enum's underlying type is wider than short, values outside short's range
            // wrap under the default unchecked context.
            this.ExportType = (short)coreModelObject.ExportType;
            this.GeneralizedExport = coreModelObject.GeneralizedExport;
            this.WithCategoryParentage = coreModelObject.WithCategoryParentage;
        }

        private void OnPropertyChanged(string propertyExportResources)
        {
            // The local copy keeps a handler removed concurrently from causing a
            // NullReferenceException between the check and the call.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyExportResources);
                propertyChanged(this, e);
            }
        }
    }
}
