using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// Model object for an Export Connector.
    /// </summary>
    [DataContract(Name = "ExportConnector", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnector : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnector>
    {
        /// <summary>
        /// Creates a new ExportConnector model object.
        /// </summary>
        public ExportConnector()
        {
        }

        /// <summary>
        /// Identity of the export connector. Usually includes Name, but can be any combination of Name, Version, and GUID.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ExportConnectorIdentity Identity { get; set; }
        
        /// <summary>
        /// TaldeRo: To support e-mail notification of exported files, the export connector supports a script. 
        /// ReleaseExportFile will pass the path and filename of the export file to the e-mail script s.VarDoc(ExportFilename). 
        /// The script id is stored in ScriptId.
        /// <remarks>If the connector uses a script, after the export has been completed, the script is run to 
        /// support the use cases around e.g., sending files to 3rd parties.</remarks>
        /// </summary>
        [DataMember(Name = "ScriptId", Order = 2, IsRequired = false)]
        public string ScriptId { get; set; }
    
        /// <summary>
        /// Specifies the name of the export connector. Unique within the system.
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name { get; set; }
      
        /// <summary>
        /// Specifies the connector's display name, which is the friendly name that's
        /// shown in the user interface.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 4, IsRequired = false)]
        public string DisplayName { get; set; }
       
        /// <summary>
        /// Specifies the name of the batch release module housing this export connector.
        /// </summary>
        [DataMember(Name = "ReleaseModule", Order = 5, IsRequired = false)]
        public string ReleaseModule { get; set; }
        
        /// <summary>
        /// Specifies the dllhost prog identifer.
        /// </summary>
        [DataMember(Name = "ReleaseProgId", Order = 6, IsRequired = false)]
        public string ReleaseProgId { get; set; }
       
        /// <summary>
        /// Specifies the version of the dllhost this export connector
        /// module is compatible with. For instance, if this connector was written 
        /// for version 3.1.0.0 and is incompatible with later releases, specify 3.1.0.0 
        /// which indicates that this export connector is not compatible with later releases of the dllhost.
        /// </summary>
        [DataMember(Name = "ReleaseVersion", Order = 7, IsRequired = false)]
        public string ReleaseVersion { get; set; }
        
        /// <summary>
        /// Specifies the name of the administration module housing this export connector.
        /// </summary>
        [DataMember(Name = "SetupModule", Order = 8, IsRequired = false)]
        public string SetupModule { get; set; }
       
        /// <summary>
        /// Specifies the ex2 progId of an add-in administration module.         
        /// </summary>
        [DataMember(Name = "SetupProgId", Order = 9, IsRequired = false)]
        public string SetupProgId { get; set; }
       
        /// <summary>
        /// Specifies the version of the EXM control housing this export connector
        /// administration module. For instance, if the export connector was written 
        /// for version 3.1.0.0 and is incompatible with later releases, specify 3.1.0.0 
        /// which indicates that this export connector is not compatible with later releases.
        /// </summary>
        [DataMember(Name = "SetupVersion", Order = 10, IsRequired = false)]
        public string SetupVersion { get; set; }
       
        /// <summary>
        /// Specifies whether or not the dllhost should keep the connector loaded between calls, or if it should unload 
        /// after the processing is complete.
        /// </summary>
        [DataMember(Name = "RemainLoaded", Order = 11, IsRequired = false)]
        public bool RemainLoaded { get; set; }

        /// <summary>
        /// Specifies whether the connector supports PDF files.
        /// </summary>
        [DataMember(Name = "SupportsPdf", Order = 12, IsRequired = false)]
        public bool SupportsPdf { get; set; }

        /// <summary>
        /// Specifies whether the connector supports any other type of file other than 
        /// images.
        /// </summary>
        [DataMember(Name = "SupportsNonImageFiles", Order = 13, IsRequired = false)]
        public bool SupportsNonImageFiles { get; set; }

        /// <summary>
        /// Specifies whether the connector supports the form file names.
        /// </summary>
        [DataMember(Name = "SupportsOriginalFileName", Order = 14, IsRequired = false)]
        public bool SupportsOriginalFileName { get; set; }
      
        /// <summary>
        /// Specifies whether the connector supports multiple instances. If this value
        /// is false, only one instance of an connector with this identity may exist
        /// in the system.
        /// </summary>
        [DataMember(Name = "SupportsMultipleInstances", Order = 15, IsRequired = false)]
        public bool SupportsMultipleInstances { get; set; }

        /// <summary>
        /// Specifies whether or not the connector releases data to the Capture MarkScan Ex add-in format.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        [DataMember(Name = "SupportsGaltarixPdf", Order = 19, IsRequired = false)]
        public bool SupportsGaltarixPdf { get; set; }

        /// <summary>
        /// Gets the connector's Custom Data Substitution configuration object.
        /// </summary>
        [DataMember(Name = "CustomDataSubstitution", Order = 20, IsRequired = false)]
        public CustomDataSubstitution CustomDataSubstitution { get; set; }
       
        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Export.ExportConnector ConvertToCoreModel()
        {
            // The core object is built from scratch, so any core property not assigned below keeps
            // the core model's default.
            var coreModel = new DalsaTix.Core.Model.Capture.Export.ExportConnector();

            // Identity and CustomDataSubstitution are optional, because this constructor leaves
            // both null; the flags and strings are always copied, including nulls.
            if (this.Identity != null)
            {
                coreModel.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModel.ReleaseModule = this.ReleaseModule;
            coreModel.ReleaseProgId = this.ReleaseProgId;
            coreModel.ReleaseVersion = this.ReleaseVersion;
            coreModel.SetupModule = this.SetupModule;
            coreModel.SetupProgId = this.SetupProgId;
            coreModel.SetupVersion = this.SetupVersion;
            coreModel.ScriptId = this.ScriptId;
            coreModel.DisplayName = this.DisplayName;
            coreModel.Name = this.Name;
            coreModel.RemainLoaded = this.RemainLoaded;
            coreModel.SupportsGaltarixPdf = this.SupportsGaltarixPdf;
            coreModel.SupportsMultipleInstances = this.SupportsMultipleInstances;
            coreModel.SupportsNonImageFiles = this.SupportsNonImageFiles;
            coreModel.SupportsOriginalFileName = this.SupportsOriginalFileName;
            coreModel.SupportsPdf = this.SupportsPdf;
            if (this.CustomDataSubstitution != null)
            {
                // The nested object is converted into a new core instance rather than shared with
                // the SDK object.
                coreModel.CustomDataSubstitution = this.CustomDataSubstitution.ConvertToCoreModel();
            }
            return coreModel;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnector coreModelObject)
        {
            // Throws on null before any property of this object is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core Identity is null, the current SDK Identity is kept instead of being
            // cleared.
            if (coreModelObject.Identity != null)
            {
                // A fresh Identity is created so the new values never merge into a previously held
                // instance.
                this.Identity = new ExportConnectorIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.ReleaseModule = coreModelObject.ReleaseModule;
            this.ReleaseProgId = coreModelObject.ReleaseProgId;
            this.ReleaseVersion = coreModelObject.ReleaseVersion;
            this.SetupModule = coreModelObject.SetupModule;
            this.SetupProgId = coreModelObject.SetupProgId;
            this.SetupVersion = coreModelObject.SetupVersion;
            this.ScriptId = coreModelObject.ScriptId;
            this.DisplayName = coreModelObject.DisplayName;
            this.Name = coreModelObject.Name;
            this.RemainLoaded = coreModelObject.RemainLoaded;
            this.SupportsGaltarixPdf = coreModelObject.SupportsGaltarixPdf;
            this.SupportsMultipleInstances = coreModelObject.SupportsMultipleInstances;
            this.SupportsNonImageFiles = coreModelObject.SupportsNonImageFiles;
            this.SupportsOriginalFileName = coreModelObject.SupportsOriginalFileName;
            this.SupportsPdf = coreModelObject.SupportsPdf;
            // As with Identity, a null core value leaves the existing CustomDataSubstitution in
            // place rather than clearing it.
            if (coreModelObject.CustomDataSubstitution != null)
            {
                this.CustomDataSubstitution = new CustomDataSubstitution();
                this.CustomDataSubstitution.ConvertFromCoreModel(coreModelObject.CustomDataSubstitution);
            }
        }
        #endregion
    }
}
