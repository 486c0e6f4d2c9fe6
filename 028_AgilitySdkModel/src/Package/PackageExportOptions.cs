/*
 * Maps the SDK's package export options to and from the core PackageExportOptions model, across a
 * base class and two derived levels. ConvertToCoreModel gives the core object a fresh, non-null
 * collection for every kind of item, filling it from the matching SDK collection when that is set,
 * and copies each option object that is set. ConvertFromCoreModel runs the other way. It rebuilds
 * the SDK collections from the core ones (WorkAllocationRules is left as it was) and sets option
 * objects only when the core value exists. PackageExportOptions2 hides ProcessExportOption with a
 * ProcessExportOptions2-typed property and converts it after the base members, and
 * PackageExportOptions3 adds a session id on top of that.
 */
namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Net.Mime;

    using Agility.Sdk.Model.Dashboards;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Skins;
    using Agility.Sdk.Model.WorkAllocation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.BusinessEvents;
    using Agility.Sdk.Model.Reports;
    using Agility.Sdk.Model.Processes.Test;

    /// <summary>
    /// The Package import/export options.
    /// </summary>
    [DataContract(Name = "PackageExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageExportOptions : ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageExportOptions>, IExtensibleDataObject
    {
        #region Public Properties

        /// <summary>
        /// The collection of processes to be include in the export.
        /// </summary>
        [DataMember(Name = "Processes", Order = 1, IsRequired = false)]
        public ProcessIdentityCollection Processes { get; set; }

        /// <summary>
        /// The process export options.
        /// </summary>
        [DataMember(Name = "ProcessExportOption", Order = 2, IsRequired = false)]
        public ProcessExportOptions ProcessExportOption { get; set; }

        /// <summary>
        /// The collection of dashboard IDs to be include in the export.
        /// </summary>
        [DataMember(Name = "DashboardIdentityCollection", Order = 3, IsRequired = false)]
        public DashboardIdentityCollection DashboardIdentityCollection { get; set; }

        /// <summary>
        /// The dashboard export options.
        /// </summary>
        [DataMember(Name = "DashboardExportImportOptions", Order = 4, IsRequired = false)]
        public DashboardExportImportOptions DashboardExportImportOptions { get; set; }

        /// <summary>
        /// The collection of alert IDs to be included in the export.
        /// </summary>
        [DataMember(Name = "Alerts", Order = 5, IsRequired = false)]
        public AlertDefinitionIdentityCollection Alerts { get; set; }

        /// <summary>
        /// The alert export options.
        /// </summary>
        [DataMember(Name = "AlertExportOptions", Order = 6, IsRequired = false)]
        public AlertExportOptions AlertExportOptions { get; set; }

        /// <summary>
        /// The collection of Events to be included in the export.
        /// </summary>
        [DataMember(Name = "Events", Order = 7, IsRequired = false)]
        public EventDefinitionIdentityCollection Events { get; set; }

        /// <summary>
        /// The collection of Targets to be included in the export.
        /// </summary>
        [DataMember(Name = "Targets", Order = 8, IsRequired = false)]
        public TargetDefinitionIdentityCollection Targets { get; set; }

        /// <summary>
        /// The collection of form IDs to be include in the export.
        /// </summary>
        [DataMember(Name = "Forms", Order = 9, IsRequired = false)]
        public FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// The collection of Skins to be include in the export.
        /// </summary>
        [DataMember(Name = "Skins", Order = 10, IsRequired = false)]
        public SkinIdentityCollection Skins { get; set; }

        /// <summary>
        /// The collection of Work Allocation Rules to be include in the export.
        /// </summary>
        [DataMember(Name = "WorkAllocationRules", Order = 11, IsRequired = false)]
        public WorkAllocationRuleIdentityCollection WorkAllocationRules { get; set; }

        /// <summary>
        /// The collection of Reports to be added to package
        /// </summary>
        [DataMember(Name = "Reports", Order = 12, IsRequired = false)]
        public ReportIdentityCollection Reports { get; set; }

        /// <summary>
        /// Serialized under the singular wire name ReportExportOption rather than the property
        /// name, so clients must send that element name. When set, it is converted into the core
        /// ReportExportOptions.
        /// </summary>
        [DataMember(Name = "ReportExportOption", Order = 13, IsRequired = false)]
        public ReportExportOptions ReportExportOptions { get; set; }

        /// <summary>
        /// The collection of Localisation IDs to be include in the export.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [DataMember(Name = "LocalisationIdentityCollection", Order = 14, IsRequired = false)]
        public LocalisationIdentityCollection LocalisationIdentityCollection { get; set; }

        /// <summary>
        /// The form export options.
        /// </summary>
        [DataMember(Name = "FormExportOptions", Order = 15, IsRequired = false)]
        public FormExportOptions FormExportOptions { get; set; }

        /// <summary>
        /// Form templates to include. ConvertToCoreModel gives the core object an empty template
        /// collection when this is null, and ConvertFromCoreModel copies the Id, Name and Version
        /// of each core template back into a new collection.
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 16, IsRequired = false)]
        public Forms.FormTemplateIdentityCollection FormTemplates { get; set; }

        /// <summary>
        /// The collection of Test Suites to be included in export.
        /// </summary>
        [DataMember(Name = "TestSuites", Order = 17, IsRequired = false)]
        public TestSuiteIdentityCollection TestSuites { get; set; }

        #endregion

        /// <summary>
        /// Holds members from a newer data contract that this type does not know, so a
        /// DataContractSerializer round-trip keeps them. It is not a data member itself, and
        /// neither conversion reads or writes it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Public methods

        /// <summary>
        /// Convert to "Core" version of this object.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid ")]
        public virtual DalsaTix.Core.Model.Package.PackageExportOptions ConvertToCoreModel()
        {
            // The core object is built anew on each call, so repeated conversions never share
            // collections or option objects with an earlier result.
            DalsaTix.Core.Model.Package.PackageExportOptions packageExportOptions = new DalsaTix.Core.Model.Package.PackageExportOptions();
            // The collection is created before the null check, so the core object always holds a
            // non-null collection. A null SDK collection yields an empty one rather than null, and
            // the same pattern repeats for every collection below.
            packageExportOptions.Processes = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
            if (Processes != null)
            {
                Processes.ConvertCollectionToCoreModel(packageExportOptions.Processes);
            }

            // Option objects, unlike the collections, are assigned only when set. Otherwise the
            // core property keeps the value the new core object starts with.
            if (ProcessExportOption != null)
            {
                packageExportOptions.ProcessExportOption = ProcessExportOption.ConvertToCoreModel();
            }

            // Dashboards go into the core DashboardRefEntityCollection, which has a different
            // property name from the SDK side.
            packageExportOptions.DashboardRefEntityCollection = new DalsaTix.Core.Model.Dashboards.DashboardRefEntityCollection();
            if (DashboardIdentityCollection != null)
            {
                DashboardIdentityCollection.ConvertCollectionToCoreModel(packageExportOptions.DashboardRefEntityCollection);
            }

            if (DashboardExportImportOptions != null)
            {
                packageExportOptions.DashboardExportImportOptions = DashboardExportImportOptions.ConvertToCoreModel();
            }

            packageExportOptions.Alerts = new DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentityCollection();
            if (Alerts != null)
            {
                Alerts.ConvertCollectionToCoreModel(packageExportOptions.Alerts);
            }

            if (AlertExportOptions != null)
            {
                // The SDK's plural AlertExportOptions maps to the singular core property
                // AlertExportOption.
                packageExportOptions.AlertExportOption = AlertExportOptions.ConvertToCoreModel();
            }

            packageExportOptions.Events = new DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentityCollection();
            if (Events != null)
            {
                Events.ConvertCollectionToCoreModel(packageExportOptions.Events);
            }

            packageExportOptions.Targets = new DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentityCollection();
            if (Targets != null)
            {
                Targets.ConvertCollectionToCoreModel(packageExportOptions.Targets);
            }

            packageExportOptions.Forms = new DalsaTix.Core.Model.Forms.FormIdentityCollection();
            if (Forms != null)
            {
                Forms.ConvertCollectionToCoreModel(packageExportOptions.Forms);
            }

            packageExportOptions.FormTemplates = new DalsaTix.Core.Model.Forms.FormTemplateIdentityCollection();
            if (FormTemplates != null)
            {
                FormTemplates.ConvertCollectionToCoreModel(packageExportOptions.FormTemplates);
            }

            packageExportOptions.Skins = new DalsaTix.Core.Model.Skins.SkinIdentityCollection();
            if (Skins != null)
            {
                Skins.ConvertCollectionToCoreModel(packageExportOptions.Skins);
            }

            // Work allocation rules are copied to the core object here, but ConvertFromCoreModel
            // does not read them back. An SDK instance filled from core therefore keeps its
            // previous WorkAllocationRules.
            packageExportOptions.WorkAllocationRules = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentityCollection();
            if (WorkAllocationRules != null)
            {
                WorkAllocationRules.ConvertCollectionToCoreModel(packageExportOptions.WorkAllocationRules);
            }
            // Reports map to the core Server namespace collection, while the SDK side uses the
            // Reports namespace types.
            packageExportOptions.Reports = new DalsaTix.Core.Model.Server.ReportIdentityCollection();
            if (Reports != null)
            {
                Reports.ConvertCollectionToCoreModel(packageExportOptions.Reports);
            }
            // As with the other option objects, a null SDK value leaves the core
            // ReportExportOptions at its starting value.
            if(ReportExportOptions != null)
            {
                packageExportOptions.ReportExportOptions = ReportExportOptions.ConvertToCoreModel();
            }
            // Localisation ids go into the core property Localisationstrings.
            packageExportOptions.Localisationstrings = new DalsaTix.Core.Model.Server.LocalisationIdentityCollection();
            if (LocalisationIdentityCollection != null)
            {
                LocalisationIdentityCollection.ConvertCollectionToCoreModel(packageExportOptions.Localisationstrings);
            }

            // FormExportOptions is the only option object that is given a value whether or not the
            // SDK one is set. A default core instance is assigned first and replaced only when the
            // SDK options exist, so a null SDK value still yields a default core instance.
            packageExportOptions.FormExportOptions = new DalsaTix.Core.Model.Forms.FormExportOptions();
            if (FormExportOptions != null)
            {
                packageExportOptions.FormExportOptions = FormExportOptions.ConvertToCoreModel();
            }

            packageExportOptions.TestSuites = new DalsaTix.Core.Model.Processes.Test.TestSuiteIdentityCollection();
            if (TestSuites != null)
            {
                TestSuites.ConvertCollectionToCoreModel(packageExportOptions.TestSuites);
            }

            return packageExportOptions;
        }

        /// <summary>
        /// Convert from "Core" version of this object.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageExportOptions coreModelObject)
        {
            // The core object is checked first, before any property of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // ProcessExportOption is created when needed and mapped only when the core value is set.
            if (coreModelObject.ProcessExportOption != null)
            {
                if (ProcessExportOption == null)
                {
                    ProcessExportOption = new ProcessExportOptions();
                }
                ProcessExportOption.ConvertFromCoreModel(coreModelObject.ProcessExportOption);
            }
            if (coreModelObject.DashboardExportImportOptions != null)
            {
                // Unlike ProcessExportOption, these option objects are replaced by new instances
                // rather than updated in place. A null core value leaves the current SDK value as
                // it was instead of clearing it.
                DashboardExportImportOptions = new DashboardExportImportOptions();
                DashboardExportImportOptions.ConvertFromCoreModel(coreModelObject.DashboardExportImportOptions);
            }
            if (coreModelObject.AlertExportOption != null)
            {
                AlertExportOptions = new AlertExportOptions();
                AlertExportOptions.ConvertFromCoreModel(coreModelObject.AlertExportOption);
            }
            if (coreModelObject.ReportExportOptions != null)
            {
                ReportExportOptions = new ReportExportOptions();
                ReportExportOptions.ConvertFromCoreModel(coreModelObject.ReportExportOptions);
            }
            if (coreModelObject.FormExportOptions != null)
            {
                FormExportOptions = new FormExportOptions();
                FormExportOptions.ConvertFromCoreModel(coreModelObject.FormExportOptions);
            }
            // Each SDK collection is replaced rather than merged, so entries from earlier calls
            // are dropped and only the core entries remain. The foreach needs a non-null core
            // collection, which ConvertToCoreModel supplies for every core object it builds.
            this.Processes = new ProcessIdentityCollection();
            foreach (DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity in coreModelObject.Processes)
            {
                // Only Id and Name are copied for processes. Dashboards, alerts, events and
                // targets below copy the same two fields.
                Processes.ProcessIdentity SdkProcessIdentity = new Processes.ProcessIdentity()
                {
                    Id = coreProcessIdentity.Id,
                    Name = coreProcessIdentity.Name
                };
                this.Processes.Add(SdkProcessIdentity);
            }
            DashboardIdentityCollection = new DashboardIdentityCollection();
            // Each core DashboardRefEntity becomes an SDK DashboardIdentity with the same Id and
            // Name.
            foreach (DalsaTix.Core.Model.Dashboards.DashboardRefEntity SdkDashboardIdentity in coreModelObject.DashboardRefEntityCollection)
            {
                Dashboards.DashboardIdentity dashboardIdentity = new Dashboards.DashboardIdentity()
                {
                    Id = SdkDashboardIdentity.Id,
                    Name = SdkDashboardIdentity.Name
                };
                this.DashboardIdentityCollection.Add(dashboardIdentity);
            }
            Alerts = new BusinessEvents.AlertDefinitionIdentityCollection();
            foreach (DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity SdkAlertIdentity in coreModelObject.Alerts)
            {
                Sdk.Model.BusinessEvents.AlertDefinitionIdentity SdkalertIdentity = new BusinessEvents.AlertDefinitionIdentity()
                {
                    Id = SdkAlertIdentity.Id,
                    Name = SdkAlertIdentity.Name
                };
                this.Alerts.Add(SdkalertIdentity);
            }

            this.Events = new BusinessEvents.EventDefinitionIdentityCollection();
            foreach (DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity coreEventIdentity in coreModelObject.Events)
            {
                var sdkEventIdentity = new BusinessEvents.EventDefinitionIdentity()
                {
                    Id = coreEventIdentity.Id,
                    Name = coreEventIdentity.Name
                };
                this.Events.Add(sdkEventIdentity);
            }

            this.Targets = new BusinessEvents.TargetDefinitionIdentityCollection();
            foreach (DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity SdkTargetIdentity in coreModelObject.Targets)
            {
                var SdktargetIdentity = new BusinessEvents.TargetDefinitionIdentity()
                {
                    Id = SdkTargetIdentity.Id,
                    Name = SdkTargetIdentity.Name
                };
                this.Targets.Add(SdktargetIdentity);
            }

            this.Forms = new Forms.FormIdentityCollection();
            foreach (DalsaTix.Core.Model.Forms.FormIdentity SdkFormIdentity in coreModelObject.Forms)
            {
                // Forms, form templates, skins, reports and test suites also carry Version, so the
                // chosen version of each item survives the trip from core to SDK.
                Forms.FormIdentity sdkFormIdentity = new Forms.FormIdentity()
                {
                    Id = SdkFormIdentity.Id,
                    Name = SdkFormIdentity.Name,
                    Version = SdkFormIdentity.Version
                };
                this.Forms.Add(sdkFormIdentity);
            }

            FormTemplates = new Forms.FormTemplateIdentityCollection();
            foreach (DalsaTix.Core.Model.Forms.FormTemplateIdentity coreFormTempIdentity in coreModelObject.FormTemplates)
            {
                Forms.FormTemplateIdentity sdkFormTempIdentity = new Forms.FormTemplateIdentity()
                {
                    Id = coreFormTempIdentity.Id,
                    Name = coreFormTempIdentity.Name,
                    Version = coreFormTempIdentity.Version
                };
                FormTemplates.Add(sdkFormTempIdentity);
            }
            this.Skins = new Skins.SkinIdentityCollection();
            foreach (DalsaTix.Core.Model.Skins.SkinIdentity SdkSkinIdentity in coreModelObject.Skins)
            {
                Skins.SkinIdentity sdkSkinIdentity = new Skins.SkinIdentity()
                {
                    Id = SdkSkinIdentity.Id,
                    Name = SdkSkinIdentity.Name,
                    Version = SdkSkinIdentity.Version
                };
                this.Skins.Add(sdkSkinIdentity);
            }

            // Core Server.ReportIdentity entries become SDK Reports.ReportIdentity entries with
            // Id, Name and Version.
            this.Reports = new Reports.ReportIdentityCollection();
            // This loop reads the core Reports collection.
            foreach (DalsaTix.Core.Model.Server.ReportIdentity coreReportIdentity in coreModelObject.Reports)
            {
                Reports.ReportIdentity sdkReportIdentity = new Reports.ReportIdentity()
                {
                    Id = coreReportIdentity.Id,
                    Name = coreReportIdentity.Name,
                    Version = coreReportIdentity.Version
                };
                this.Reports.Add(sdkReportIdentity);
            }

            LocalisationIdentityCollection = new LocalisationIdentityCollection();
            foreach (DalsaTix.Core.Model.Server.LocalisationIdentity coreLocalisationIdentity in coreModelObject.Localisationstrings)
            {
                // Localisation entries copy Language instead of Name, together with Id and
                // Version.
                Server.LocalisationIdentity sdkLocalisationIdentity = new Server.LocalisationIdentity()
                {
                    Id = coreLocalisationIdentity.Id,
                    Language = coreLocalisationIdentity.Language,
                    Version = coreLocalisationIdentity.Version
                };
                LocalisationIdentityCollection.Add(sdkLocalisationIdentity);
            }

            // Test suites are the last collection rebuilt. After this call every collection read
            // here is non-null, even when the core ones were empty.
            TestSuites = new TestSuiteIdentityCollection();
            foreach (DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestIdentity in coreModelObject.TestSuites)
            {
                Processes.Test.TestSuiteIdentity sdkTestIdentity = new Processes.Test.TestSuiteIdentity()
                {
                    Id = coreTestIdentity.Id,
                    Name = coreTestIdentity.Name,
                    Version = coreTestIdentity.Version
                };
                TestSuites.Add(sdkTestIdentity);
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds a SessionId to the export options and passes it to and from the core object after the
    /// PackageExportOptions2 conversion has run.
    /// </summary>
    [DataContract(Name = "PackageExportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageExportOptions3 : PackageExportOptions2, ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageExportOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// Copied directly to and from the core SessionId; a null value on either side is carried
        /// over as null.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public string SessionId { get; set; }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid ")]
        public override DalsaTix.Core.Model.Package.PackageExportOptions ConvertToCoreModel()
        {
            // ProcessExportOption here resolves to the ProcessExportOptions2-typed property
            // declared in PackageExportOptions2. The assignment below therefore matches the one
            // the base conversion has already made, and the result is the same.
            DalsaTix.Core.Model.Package.PackageExportOptions packageExportOptions = base.ConvertToCoreModel();
            if (ProcessExportOption != null)
            {
                packageExportOptions.ProcessExportOption = ProcessExportOption.ConvertToCoreModel();
            }
            // Set after the base conversion, so nothing in the base chain overwrites it.
            packageExportOptions.SessionId = SessionId;


            return packageExportOptions;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageExportOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.ProcessExportOption != null)
            {
                // The base conversion creates the ProcessExportOptions2 value whenever the core
                // one is set, so the property is not null when this line is reached.
                ProcessExportOption.ConvertFromCoreModel(coreModelObject.ProcessExportOption);
            }
            // A null core SessionId clears the SDK SessionId. The option objects behave
            // differently: they are left as they were when the core value is null.
            SessionId = coreModelObject.SessionId;
        }

    }

    /// <summary>
    /// Hides the base ProcessExportOption with a ProcessExportOptions2-typed property and converts
    /// it after the base members. Both properties exist side by side: base-class code sees the base
    /// one, and code typed as this class sees the new one.
    /// </summary>
    [DataContract(Name = "PackageExportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageExportOptions2 : PackageExportOptions, ICoreModelConvertible<DalsaTix.Core.Model.Package.PackageExportOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// The wire name ProcessExportOptions differs from the base member's ProcessExportOption,
        /// so the two are serialized as separate elements and a client can send either.
        /// </summary>
        [DataMember(Name = "ProcessExportOptions", Order = 2, IsRequired = false)]
        public new ProcessExportOptions2 ProcessExportOption { get; set; }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid ")]
        public  override DalsaTix.Core.Model.Package.PackageExportOptions ConvertToCoreModel()
        {
            // The base conversion reads the hidden base-typed property, and the value set below
            // then wins. For example, if both are set, the core ProcessExportOption comes from
            // this ProcessExportOptions2; if only the base one is set, its converted value stays
            // in the core object.
            DalsaTix.Core.Model.Package.PackageExportOptions packageExportOptions = base.ConvertToCoreModel();

            if (ProcessExportOption != null)
            {
                packageExportOptions.ProcessExportOption = ProcessExportOption.ConvertToCoreModel();
            }
            return packageExportOptions;
        }
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Package.PackageExportOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base conversion maps the base ProcessExportOption, creating it when needed.
            base.ConvertFromCoreModel(coreModelObject);
            // After the base call, the base-typed property also holds the mapped core process
            // options, so the hidden and the new property end up filled from the same core data.
            if (coreModelObject.ProcessExportOption != null)
            {
                // The ProcessExportOptions2 instance is created here when it is not set yet.
                if (ProcessExportOption == null)
                {
                    ProcessExportOption = new ProcessExportOptions2();
                }
                // Updated in place, so an existing ProcessExportOptions2 instance is reused across
                // calls rather than replaced.
                ProcessExportOption.ConvertFromCoreModel(coreModelObject.ProcessExportOption);
            }
        }
    }
}
