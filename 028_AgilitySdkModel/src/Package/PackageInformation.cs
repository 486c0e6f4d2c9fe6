/*
 * Models the exported content of a package, including processes, dashboards, business event
 * alerts, targets and events, form assets, skins, work allocation rules and localisation strings,
 * and converts it in both directions with the core package object. Each section is converted by
 * its own collection type. The form information is first given the package's process collection
 * and then converted. PackageInformation2 adds capture projects by calling the base conversion
 * first and then handling that extra section.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.WorkAllocation;
using Agility.Sdk.Model.Capture;

using CoreModelObject = DalsaTix.Core.Model.Package.PackageInformation;


namespace Agility.Sdk.Model.Package
{
/// <summary>
/// The PackageInformation is used to represent the exported contents of a package.
/// </summary>
[DataContract(Name = "PackageInformation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class PackageInformation
    : ICoreModelConvertible<CoreModelObject>
    , IExtensibleDataObject
{
    #region Constructors
    /// <summary>
    /// Leaves every section null; ConvertFromCoreModel is what gives each of the nine sections a
    /// non-null collection.
    /// </summary>
    public PackageInformation()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Collection of process exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedProcessCollection", Order = 1, IsRequired = false)]
    public Sdk.Model.Processes.ExportedProcessCollection ExportedProcessCollection { get; set; }

    /// <summary>
    /// Collection of dashboards contained within the package.
    /// </summary>
    [DataMember(Name = "DashboardCollection", Order = 2, IsRequired = false)]
    public Sdk.Model.Server.StringCollection DashboardCollection { get; set; }

    /// <summary>
    /// Collection of alert exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedAlertCollection", Order = 3, IsRequired = false)]
    public Sdk.Model.BusinessEvents.ExportedAlertCollection ExportedAlertCollection { get; set; }

    /// <summary>
    /// Collection of target exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedTargetCollection", Order = 4, IsRequired = false)]
    public Sdk.Model.BusinessEvents.ExportedTargetCollection ExportedTargetCollection { get; set; }

    /// <summary>
    /// Collection of event exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedEventCollection", Order = 5, IsRequired = false)]
    public Sdk.Model.BusinessEvents.ExportedEventCollection ExportedEventCollection { get; set; }

    /// <summary>
    /// Collection of form assets contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedFormInfo", Order = 6, IsRequired = false)]
    public Sdk.Model.Forms.ExportedFormInfo ExportedFormInfo { get; set; }

    /// <summary>
    /// Collection of skins contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedSkinsCollection", Order = 7, IsRequired = false)]
    public Sdk.Model.Processes.ExportedProcessCollection ExportedSkinsCollection { get; set; }

    /// <summary>
    /// Collection of work allocation rule exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedWorkAllocationRuleCollection", Order = 8, IsRequired = false)]
    public Sdk.Model.WorkAllocation.ExportedWorkAllocationRuleCollection ExportedWorkAllocationRuleCollection { get; set; }

    /// <summary>
    /// Collection of localisation exports contained within the package.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataMember(Name = "ExportedLocalisationStringsCollection", Order = 9, IsRequired = false)]
    public Sdk.Model.Server.ExportedLocalisationStringsCollection ExportedLocalisationStringsCollection { get; set; }

    /// <summary>
    /// Keeps members from newer contract versions that this class does not declare, so they survive
    /// a deserialize-then-serialize round trip.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Gives the alert, event, target, form, skin, work allocation rule and localisation sections a
    /// new core object before filling it, so a null SDK section still yields an empty core section.
    /// The process section is touched only when this instance has one.
    /// </summary>
    public virtual CoreModelObject ConvertToCoreModel()
    {
        CoreModelObject coreModelObject = new CoreModelObject();

        if (this.ExportedProcessCollection != null)
        {
            // Reuses any collection the new core object already holds, and creates one only when
            // that is null.
            if (coreModelObject.ExportedProcessCollection == null)
            {
                coreModelObject.ExportedProcessCollection = new DalsaTix.Core.Model.Processes.ExportedProcessCollection();
            }
            ExportedProcessCollection.ConvertCollectionToCoreModel(coreModelObject.ExportedProcessCollection);
        }

        // Dashboard names are appended one at a time, in order, to the DashboardCollection that
        // the new core object exposes.
        if (this.DashboardCollection != null)
        {
            foreach (string dashboardString in this.DashboardCollection)
            {
                coreModelObject.DashboardCollection.Add(dashboardString);
            }
        }

        // Each business event section follows the same two steps: assign an empty core collection,
        // then fill it only when the SDK section is non-null.
        coreModelObject.AlertCollection = new DalsaTix.Core.Model.BusinessEvents.ExportedAlertCollection();
        if (ExportedAlertCollection != null)
        {
            this.ExportedAlertCollection.ConvertCollectionToCoreModel(coreModelObject.AlertCollection);
        }

        coreModelObject.EventCollection = new DalsaTix.Core.Model.BusinessEvents.ExportedEventCollection();
        if (ExportedEventCollection != null)
        {
            this.ExportedEventCollection.ConvertCollectionToCoreModel(coreModelObject.EventCollection);
        }

        coreModelObject.TargetCollection = new DalsaTix.Core.Model.BusinessEvents.ExportedTargetCollection();
        if (ExportedTargetCollection != null)
        {
            this.ExportedTargetCollection.ConvertCollectionToCoreModel(coreModelObject.TargetCollection);
        }

        // The empty core form info set here is replaced by the converted result when this instance
        // has form info, so it stays only in the null case.
        coreModelObject.ExportedFormInfo = new DalsaTix.Core.Model.Forms.ExportedFormInfo();
        if (ExportedFormInfo != null)
        {
            // Hands this package's processes to the form info before converting it. This also
            // changes this instance's ExportedFormInfo, and a null process collection is passed on
            // as null.
            this.ExportedFormInfo.ExportedProcesses = this.ExportedProcessCollection;
            coreModelObject.ExportedFormInfo = this.ExportedFormInfo.ConvertToCoreModel();
        }

        // Skins use the process collection types on both sides, so they are converted the same way
        // as the process section but into a separate collection.
        coreModelObject.ExportedSkinsCollection = new DalsaTix.Core.Model.Processes.ExportedProcessCollection();
        if (ExportedSkinsCollection != null)
        {
            this.ExportedSkinsCollection.ConvertCollectionToCoreModel(coreModelObject.ExportedSkinsCollection);
        }

        coreModelObject.ExportedWorkAllocationRuleCollection = new DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRuleCollection();
        if (ExportedWorkAllocationRuleCollection != null)
        {
            this.ExportedWorkAllocationRuleCollection.ConvertCollectionToCoreModel(coreModelObject.ExportedWorkAllocationRuleCollection);
        }

        coreModelObject.ExportedLocalisationStringsCollection = new DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection();
        if (ExportedLocalisationStringsCollection != null)
        {
            this.ExportedLocalisationStringsCollection.ConvertCollectionToCoreModel(coreModelObject.ExportedLocalisationStringsCollection);
        }

        return coreModelObject;
    }

    /// <summary>
    /// Rebuilds every section as a new SDK collection before copying into it. Any earlier content
    /// of this instance is therefore discarded, and each section is non-null afterwards, empty when
    /// the matching core section is null.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid Data")]
    public virtual void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        ExportedProcessCollection = new Sdk.Model.Processes.ExportedProcessCollection();
        if (coreModelObject.ExportedProcessCollection != null)
        {
            this.ExportedProcessCollection.ConvertFromCoreModel(coreModelObject.ExportedProcessCollection);
        }

        ExportedAlertCollection = new Sdk.Model.BusinessEvents.ExportedAlertCollection();
        if (coreModelObject.AlertCollection != null)
        {
            this.ExportedAlertCollection.ConvertFromCoreModel(coreModelObject.AlertCollection);
        }

        ExportedEventCollection = new Sdk.Model.BusinessEvents.ExportedEventCollection();
        if (coreModelObject.EventCollection != null)
        {
            this.ExportedEventCollection.ConvertFromCoreModel(coreModelObject.EventCollection);
        }

        ExportedTargetCollection = new Sdk.Model.BusinessEvents.ExportedTargetCollection();
        if (coreModelObject.TargetCollection != null)
        {
            this.ExportedTargetCollection.ConvertFromCoreModel(coreModelObject.TargetCollection);
        }
        
        ExportedFormInfo = new Sdk.Model.Forms.ExportedFormInfo();
        if (coreModelObject.ExportedFormInfo != null)
        {
            // Sets the core form info's process list to the core package's processes before
            // converting, which changes the passed core object; this way the form info conversion
            // receives the package's processes.
            coreModelObject.ExportedFormInfo.ExportedProcesses = coreModelObject.ExportedProcessCollection;
            this.ExportedFormInfo.ConvertFromCoreModel(coreModelObject.ExportedFormInfo);
        }

        // Dashboards are copied string by string, keeping their order and any duplicates.
        DashboardCollection = new Sdk.Model.Server.StringCollection();
        if (coreModelObject.DashboardCollection != null)
        {
            foreach (string dashboardString in coreModelObject.DashboardCollection)
            {
                DashboardCollection.Add(dashboardString);
            }
        }

        ExportedSkinsCollection = new Sdk.Model.Processes.ExportedProcessCollection();
        if (coreModelObject.ExportedSkinsCollection != null)
        {
            this.ExportedSkinsCollection.ConvertFromCoreModel(coreModelObject.ExportedSkinsCollection);
        }

        ExportedWorkAllocationRuleCollection = new Sdk.Model.WorkAllocation.ExportedWorkAllocationRuleCollection();
        if (coreModelObject.ExportedWorkAllocationRuleCollection != null)
        {
            this.ExportedWorkAllocationRuleCollection.ConvertFromCoreModel(coreModelObject.ExportedWorkAllocationRuleCollection);
        }

        ExportedLocalisationStringsCollection = new Sdk.Model.Server.ExportedLocalisationStringsCollection();
        if (coreModelObject.ExportedLocalisationStringsCollection != null)
        {
            this.ExportedLocalisationStringsCollection.ConvertFromCoreModel(coreModelObject.ExportedLocalisationStringsCollection);
        }
    }
    #endregion
}

/// <summary>
/// Adds capture project exports to the package contract under a separate contract name, while
/// reusing the same core type; both classes therefore convert to one core package object.
/// </summary>
[DataContract(Name = "PackageInformation2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class PackageInformation2
    : PackageInformation
    , ICoreModelConvertible<CoreModelObject>
{
    #region Constructors
    public PackageInformation2()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Collection of capture project exports contained within the package.
    /// </summary>
    [DataMember(Name = "ExportedCaptureProjects", Order = 11, IsRequired = false)]
    public Sdk.Model.Capture.CaptureProjectDataCollection ExportedCaptureProjects { get; set; }
    #endregion

    #region Methods
    public override CoreModelObject ConvertToCoreModel()
    {
        // Runs the base conversion first, so capture projects are added to a core object that
        // already holds every other section.
        CoreModelObject coreModelObject = base.ConvertToCoreModel();

        if (this.ExportedCaptureProjects != null)
        {
            // Reuses any capture project collection the core object already has, and creates one
            // only when it is null.
            if (coreModelObject.ExportedCaptureProjects == null)
            {
                coreModelObject.ExportedCaptureProjects = new DalsaTix.Core.Model.Capture.CaptureProjectDataCollection();
            }
            ExportedCaptureProjects.ConvertCollectionToCoreModel(coreModelObject.ExportedCaptureProjects);
        }

        return coreModelObject;
    }

    /// <summary>
    /// Unlike ConvertToCoreModel, which skips the capture section when it is null, this always
    /// replaces ExportedCaptureProjects with a new collection, empty when the core object has none.
    /// </summary>
    public override void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        // Without this call the inherited sections would keep their earlier values. The base
        // method does not touch capture projects, so placing it before the capture step does not
        // change that step's result.
        base.ConvertFromCoreModel(coreModelObject);

        ExportedCaptureProjects = new Sdk.Model.Capture.CaptureProjectDataCollection();
        if (coreModelObject.ExportedCaptureProjects != null)
        {
            this.ExportedCaptureProjects.ConvertFromCoreModel(coreModelObject.ExportedCaptureProjects);
        }
    }
    #endregion
}
}
