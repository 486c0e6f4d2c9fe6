/*
 * Maps the SDK's package import options to and from the core PackageImportOptions model through
 * four classes, each derived from the one before. The base class carries only process import
 * options. PackageImportOptions2 adds dashboard, form and report options, and levels 3 and 4 hide
 * the process property (and, at level 4, the form property) with newer option types.
 * ConvertToCoreModel at levels 3 and 4 starts from the base result and overwrites the core fields
 * it owns, so the most derived set value wins. PackageImportOptions2 instead starts from a new
 * core object. The derived constructors create default option objects, so instances built in code
 * convert every option.
 */
namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Dashboards;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Reports;

    /// <summary>
    /// The Package import/export options.
    /// </summary>
    [DataContract(Name="PackageImportOptions", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class PackageImportOptions : ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageImportOptions>, IExtensibleDataObject
    {
        #region Public Properties

        /// <summary>
        /// The process import options.
        /// </summary>
        [DataMember]
        public ProcessImportOptions ProcessImportOptions { get; set; }

        #endregion

        /// <summary>
        /// Keeps unknown members across DataContractSerializer round-trips; it is not converted to
        /// or from the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Public methods

        /// <summary>
        /// Convert to "Core" version of this object.
        /// </summary>
        public virtual DalsaTix.Core.Model.Package.PackageImportOptions ConvertToCoreModel()
        {
            // This type never creates ProcessImportOptions; when it is not set, the core object gets
            // default process options, as the core constructor gives.
            return new DalsaTix.Core.Model.Package.PackageImportOptions() 
            {
                ProcessImportOptions = ProcessImportOptions != null ? ProcessImportOptions.ConvertToCoreModel() : new DalsaTix.Core.Model.Processes.ProcessImportOptions()
            };
        }

        /// <summary>
        /// Convert from "Core" version of this object.
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageImportOptions coreModelObject)
        {
            // The core object is checked before any property of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Creates ProcessImportOptions when missing; the core value is passed on even
            // when null.
            if (ProcessImportOptions == null)
            {
                ProcessImportOptions = new ProcessImportOptions();
            }
            ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
        }

        #endregion
    }

    /// <summary>
    /// The KnownType and XmlInclude attributes let the data contract and XML serializers accept a
    /// ProcessImportOptions2 held in a property of its base type.
    /// </summary>
    [XmlInclude(typeof(ProcessImportOptions2))]
    [KnownType(typeof(ProcessImportOptions2))]
    [DataContract(Name = "PackageImportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageImportOptions2 : PackageImportOptions, ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageImportOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// Defaults every option, so an instance built in code converts all four to the core
        /// object. The process options start as the base ProcessImportOptions type.
        /// </summary>
        public PackageImportOptions2()
        {
            this.FormImportOptions = new FormImportOptions();
            this.DashboardImportOptions = new DashboardExportImportOptions();
            this.ReportImportOptions = new Reports.ReportImportOptions();
            this.ProcessImportOptions = new ProcessImportOptions();
        }
        #region Public Properties

        /// <summary>
        /// Gets or sets the form import options.
        /// </summary>
        /// <value>
        /// The form import options.
        /// </value>
        [DataMember(Name = "FormImportOptions", Order = 1, IsRequired = false)]
        public FormImportOptions FormImportOptions { get; set; }

        /// <summary>
        /// Gets or sets the dashboard import options.
        /// </summary>
        /// <value>
        /// The dashboard import options.
        /// </value>
        [DataMember(Name = "DashboardImportOptions", Order = 2, IsRequired = false)]
        public DashboardExportImportOptions DashboardImportOptions { get; set; }
        /// <summary>
        /// Gets or sets the report import options.
        /// </summary>
        /// <value>
        /// The report import options.
        /// </value>
        [DataMember(Name = "ReportImportOptions", Order = 3, IsRequired = false)]
        public ReportImportOptions ReportImportOptions { get; set; }
        #endregion
        /// <summary>
        /// Hides the base ExtensionData. Because this class lists IExtensibleDataObject again, the
        /// interface maps to this property, and the serializer's interface calls reach it instead
        /// of the base one.
        /// </summary>
        public new ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// This builds a new core object and does not call the base conversion.
        /// </summary>
        public override DalsaTix.Core.Model.Package.PackageImportOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Package.PackageImportOptions packageimport =new  DalsaTix.Core.Model.Package.PackageImportOptions();
            // When ProcessImportOptions is null, the core ProcessImportOptions keeps the value the
            // new core object starts with. The base class, by contrast, assigns a new core
            // instance explicitly.
            if (ProcessImportOptions != null)
            {
                packageimport.ProcessImportOptions = ProcessImportOptions.ConvertToCoreModel();
            }
            if (DashboardImportOptions != null)
            {
                packageimport.DashboardImportOptions = DashboardImportOptions.ConvertToCoreModel();
            }
            if (FormImportOptions != null)
            {
                packageimport.FormImportOptions = FormImportOptions.ConvertToCoreModel();
            }

            if (ReportImportOptions != null)
            {
                packageimport.ReportImportOptions = ReportImportOptions.ConvertToCoreModel();
            }
            return  packageimport;

        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageImportOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each option is replaced with a fresh instance filled from the core value. A null
            // core value leaves the current SDK option as it was, and the base conversion is not
            // run.
            if (coreModelObject.ProcessImportOptions != null)
            {
                this.ProcessImportOptions = new ProcessImportOptions();
                ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }
            if (coreModelObject.DashboardImportOptions != null)
            {
                this.DashboardImportOptions = new DashboardExportImportOptions();
                DashboardImportOptions.ConvertFromCoreModel(coreModelObject.DashboardImportOptions);
            }
            if (coreModelObject.FormImportOptions != null)
            {
                this.FormImportOptions = new FormImportOptions();
                FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
            }
            if (coreModelObject.ReportImportOptions != null)
            {
                this.ReportImportOptions = new Reports.ReportImportOptions();
                ReportImportOptions.ConvertFromCoreModel(coreModelObject.ReportImportOptions);
            }
           
        }


    }
    /// <summary>
    /// Both ProcessImportOptions2 and ProcessImportOptions3 are registered because the
    /// ProcessImportOptions2-typed property below can hold a ProcessImportOptions3 after
    /// ConvertFromCoreModel.
    /// </summary>
    [XmlInclude(typeof(ProcessImportOptions2))]
    [KnownType(typeof(ProcessImportOptions2))]
    [XmlInclude(typeof(ProcessImportOptions3))]
    [KnownType(typeof(ProcessImportOptions3))]
    [DataContract(Name = "PackageImportOptions3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageImportOptions3 : PackageImportOptions2, ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageImportOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// The base constructors run first and set their own defaults. This one assigns the form,
        /// dashboard and report defaults again and fills the hidden ProcessImportOptions2 property,
        /// so both process properties start non-null.
        /// </summary>
        public PackageImportOptions3()
        {
            this.FormImportOptions = new FormImportOptions();
            this.DashboardImportOptions = new DashboardExportImportOptions();
            this.ReportImportOptions = new Reports.ReportImportOptions();
            this.ProcessImportOptions = new ProcessImportOptions2();
        }
        #region Public Properties
        /// <summary>
        /// Gets or sets the process import options.
        /// </summary>
        /// <value>
        /// The process import options.
        /// </value>
        [DataMember(Name = "ProcessImportOptions2", Order = 1, IsRequired = false)]
        public new ProcessImportOptions2 ProcessImportOptions { get; set; }
        #endregion

        public new ExtensionDataObject ExtensionData { get; set; }

        public override DalsaTix.Core.Model.Package.PackageImportOptions ConvertToCoreModel()
        {
            // The base result already holds process options converted from the base-typed
            // property. The ProcessImportOptions2 value replaces them when set, which it is on a
            // constructor-built instance.
            DalsaTix.Core.Model.Package.PackageImportOptions packageimport = base.ConvertToCoreModel();
            if (ProcessImportOptions != null)
            {
                packageimport.ProcessImportOptions = ProcessImportOptions.ConvertToCoreModel();
            }
            return packageimport;
        }

        public override void  ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageImportOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.ProcessImportOptions != null)
            {
                // A ProcessImportOptions3 instance is created here, so after this call the
                // property's runtime type is ProcessImportOptions3 even though it is declared as
                // ProcessImportOptions2.
                this.ProcessImportOptions = new ProcessImportOptions3();
                ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }
        }
    }

    /// <summary>
    /// Adds ProcessImportOptions3 and FormImportOptions3 as the newest option types, each hiding
    /// the matching property of a base class.
    /// </summary>
    [DataContract(Name = "PackageImportOptions4", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageImportOptions4 : PackageImportOptions3, ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageImportOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// Runs after the three base constructors, so every level's process and form properties
        /// start non-null.
        /// </summary>
        public PackageImportOptions4()
        {
            this.ProcessImportOptions = new ProcessImportOptions3();
            this.FormImportOptions = new Forms.Events.FormImportOptions3();
        }
        /// <summary>
        /// Takes its own wire name (ProcessImportOptions3; FormImportOptions3 below), so it does not
        /// clash with the base members ProcessImportOptions2 and FormImportOptions.
        /// </summary>
        [DataMember(Name = "ProcessImportOptions3", Order = 1, IsRequired = false)]
        public new ProcessImportOptions3 ProcessImportOptions { get; set; }

        [DataMember(Name = "FormImportOptions3", Order = 2, IsRequired = false)]
        public new Forms.Events.FormImportOptions3 FormImportOptions { get; set; }

        public new ExtensionDataObject ExtensionData { get; set; }

        public override DalsaTix.Core.Model.Package.PackageImportOptions ConvertToCoreModel()
        {
            // The base chain result already carries process options from level 3. Both values
            // below replace the core fields when set, so this level's options win. For example, on
            // a constructor-built instance the core ProcessImportOptions comes from the
            // ProcessImportOptions3 object and the core FormImportOptions from FormImportOptions3.
            DalsaTix.Core.Model.Package.PackageImportOptions packageimport = base.ConvertToCoreModel();
            if (FormImportOptions != null)
            {
                packageimport.FormImportOptions = FormImportOptions.ConvertToCoreModel();
            }
            if (ProcessImportOptions != null)
            {
                packageimport.ProcessImportOptions = ProcessImportOptions.ConvertToCoreModel();
            }
            return packageimport;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageImportOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base chain can replace its own hidden properties, but this type's properties are
            // only updated in place below, being created first when missing.
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.ProcessImportOptions != null)
            {
                // A deserialized instance, which skips the constructor, can still hold null, so
                // the property is created when missing.
                if (ProcessImportOptions == null)
                {
                    ProcessImportOptions = new ProcessImportOptions3();
                }
                ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }
            // A null core form option leaves this level's FormImportOptions as it was.
            if (coreModelObject.FormImportOptions != null)
            {
                if (FormImportOptions == null)
                {
                    FormImportOptions = new Forms.Events.FormImportOptions3();
                }
                FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
            }
        }
    }
}
