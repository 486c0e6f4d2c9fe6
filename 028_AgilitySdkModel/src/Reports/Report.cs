using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.WorkQueueDefinitions;

using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Reports
{
    /// <summary>
    ///   Report containing information regarding the various metric reports applied on current instance.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Report : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.Report>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="Report" /> class.
        /// </summary>
        public Report()
        {
        }

        #region Properties

        /// <summary>
        ///   Gets or sets a reference wrapping the report.
        /// </summary>
        [DataMember(IsRequired = true, Name = "LinkedReport", Order = 1)]
        public ReportIdentity LinkedReport { get; set; }

        /// <summary>
        ///   Gets or sets the resource that the value history metric reporting is being
        ///   calculated on. This is required only if
        ///   the filter object is a Category. If the filter object is a work procedure, this will be null / empty. But, if the
        ///   filter object is a category/resource/role/sla etc., it will point to the specific resource for which the calculation
        ///   is carried forward.
        /// </summary>
        [DataMember(IsRequired = true, Name = "PrimaryResource", Order = 2)]
        public ResourceIdentity PrimaryResource { get; set; }

        /// <summary>
        ///   Gets or sets the timestamp on which the current instance was created.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DateTimeCreated", Order = 3)]
        public DateTime DateTimeCreated { get; set; }

        /// <summary>
        ///   Gets or sets the identifier of the user under which this instance was created.
        /// </summary>
        [DataMember(IsRequired = true, Name = "CreatedBy", Order = 4)]
        public ResourceIdentity CreatedBy { get; set; }

        /// <summary>
        ///   Gets or sets the timestamp representing when the instance was last modified.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DateTimeModified", Order = 5)]
        public DateTime DateTimeModified { get; set; }

        /// <summary>
        ///   Gets or sets the identifier of the user that last modified the instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "LastModifiedBy", Order = 6)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        ///   Gets or sets the work queue this instance is applied on.
        /// </summary>
        [DataMember(IsRequired = true, Name = "WorkQueueDefinition", Order = 7)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        ///   Gets or sets a collection of filter fields that will be used for dynamically applying criteria on this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "RuntimeFilterFields", Order = 8)]
        public FilterFieldCollection RuntimeFilterFields { get; set; }

        /// <summary>
        ///   Gets or sets a collection of filter fields that will be used statically applying criteria on this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "FilterFields", Order = 9)]
        public FilterFieldCollection FilterFields { get; set; }

        /// <summary>
        ///   Gets or sets a collection of display fields that will be used for displaying the results of this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DisplayFields", Order = 10)]
        public DisplayFieldCollection DisplayFields { get; set; }

        /// <summary>
        ///   Gets or sets a list of resources that can view / edit this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
        [DataMember(IsRequired = true, Name = "ReportACL", Order = 11)]
        public ReportACLCollection ReportACL { get; set; }

        /// <summary>
        ///   Gets an identity representing this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Identity", Order = 12)]
        public ReportIdentity Identity { get; set; }

        /// <summary>
        ///   Gets or sets a description of this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Description", Order = 13)]
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the business rationale for this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Purpose", Order = 14)]
        public string Purpose { get; set; }

        /// <summary>
        ///   Gets or sets the structure of this report instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ReportStructure", Order = 15)]
        public string ReportStructure { get; set; }

        /// <summary>
        ///   Gets or sets the error message generated while creating this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ErrorMessage", Order = 16)]
        public string ErrorMessage { get; set; }

        /// <summary>
        ///   Gets or sets the status of this instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Status", Order = 17)]
        public Int16 Status { get; set; }

        /// <summary>
        ///   Gets or sets the process this instance is created for.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ProcessIdentity", Order = 18)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        ///   Gets or sets a string representing the chart type.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ReportType", Order = 19)]
        public string ReportType { get; set; }

        /// <summary>
        ///   Gets or sets a string representing the instance type.
        /// </summary>
        [DataMember(IsRequired = true, Name = "OutputType", Order = 20)]
        public string OutputType { get; set; }

        /// <summary>
        ///   Gets or sets Display field to display on chart legend.
        /// </summary>
        [DataMember(IsRequired = true, Name = "LegendField", Order = 21)]
        public DisplayField LegendField { get; set; }

        /// <summary>
        ///   Gets or sets Value field to take value for chart.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ValueField", Order = 22)]
        public DisplayField ValueField { get; set; }

        /// <summary>
        ///   Gets or sets the resource who currently has a lock on the instance.
        /// </summary>
        [DataMember(IsRequired = true, Name = "LockedBy", Order = 23)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        ///   Gets or sets a value representing the report flavour.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in property name")]
        [DataMember(IsRequired = true, Name = "ReportFlavour", Order = 24)]
        public Int16 ReportFlavour { get; set; }

        /// <summary>
        ///   Gets or sets report is a Sql base report or a composite report.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ReportTemplate", Order = 25)]
        public Int16 ReportTemplate { get; set; }

        /// <summary>
        ///   Gets or sets grouping level for Parameter Report.
        /// </summary>
        [DataMember(IsRequired = true, Name = "GroupingLevel", Order = 26)]
        public Int16 GroupingLevel { get; set; }

        /// <summary>
        ///   Gets or sets whether background color is on/off for Parameter Report.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in property name")]
        [DataMember(IsRequired = true, Name = "ReportColour", Order = 27)]
        public Int16 ReportColour { get; set; }

        /// <summary>
        ///   Gets or sets whether summarized data is to be displayed for Parameter Report.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Summarized", Order = 28)]
        public Int16 Summarized { get; set; }

        /// <summary>
        ///   Gets or sets work category
        /// </summary>
        [DataMember(IsRequired = true, Name = "CategoryIdentity", Order = 29)]
        public CategoryIdentity CategoryIdentity { get; set; }
        
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        ///   Gets or sets the <seealso cref="ExtensionDataObject" /> that stores any extra information
        ///   supplied by data contract extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<Report> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns Report.</returns>
        public DalsaTix.Core.Model.Server.Report ConvertToCoreModel()
        {
            // Builds a new core report on every call, so nothing is shared with earlier
            // conversions. Each nested part below is copied only when the matching SDK member is
            // non-null. A null member leaves the core property at whatever the core constructor
            // gives it.
            DalsaTix.Core.Model.Server.Report report = new DalsaTix.Core.Model.Server.Report();
            // LinkedReport carries both the id and the name, and both go into the flat
            // LinkedReportID and LinkedReportName fields of the core model.
            if (LinkedReport != null)
            {
                report.LinkedReportID = LinkedReport.Id;
                report.LinkedReportName = LinkedReport.Name;
            }

            // Only the resource name goes across here, or the Id when the name is empty:
            // ConvertFromCoreModel puts this same core string into PrimaryResource.Id.
            if (PrimaryResource != null)
                report.PrimaryResource = string.IsNullOrEmpty(PrimaryResource.Name) ? PrimaryResource.Id : PrimaryResource.Name;

            // DateTime is a value type and is always copied. An unset date reaches the core model
            // as DateTime.MinValue.
            report.DateTimeCreated = DateTimeCreated;
            // Only the id of the creating resource is kept. The name is dropped, so after a round
            // trip CreatedBy holds only an Id.
            if (CreatedBy != null)
            {
                report.CreatedBy = CreatedBy.Id;
            }

            report.DateTimeModified = DateTimeModified;

            // As with CreatedBy, only the id of the last modifier is kept.
            if (LastModifiedBy != null)
            {
                report.LastModifiedBy = LastModifiedBy.Id;
            }

            // The work queue's id and name are flattened into WQDefId and WQDefName. The reverse
            // direction always builds a WorkQueueDefinition, even when both fields are empty.
            if (WorkQueueDefinition != null)
            {
                report.WQDefId = WorkQueueDefinition.Id;
                report.WQDefName = WorkQueueDefinition.Name;
            }

            // Each filter and display collection gets a fresh core collection, which the SDK
            // collection then fills. A null SDK collection leaves the core property untouched
            // rather than empty.
            if (RuntimeFilterFields != null)
            {
                report.RuntimeFilterFields = new DalsaTix.Core.Model.Server.FilterFieldCollection();
                RuntimeFilterFields.ConvertCollectionToCoreModel(report.RuntimeFilterFields);
            }

            if (FilterFields != null)
            {
                report.FilterFields = new DalsaTix.Core.Model.Server.FilterFieldCollection();
                FilterFields.ConvertCollectionToCoreModel(report.FilterFields);
            }

            if (DisplayFields != null)
            {
                report.DisplayFields = new DalsaTix.Core.Model.Server.DisplayFieldCollection();
                DisplayFields.ConvertCollectionToCoreModel(report.DisplayFields);
            }

            // The access list follows the same pattern: a new ReportACLsCollection is filled entry
            // by entry through ReportACL.ConvertToCoreModel.
            if (ReportACL != null)
            {
                report.ReportACL = new ReportACLsCollection();
                ReportACL.ConvertCollectionToCoreModel(report.ReportACL);
            }

            // Id, name and version of the report itself are only copied when Identity is set. A
            // new report with no identity therefore reaches the core model without an ID.
            if (Identity != null)
            {
                report.ID = Identity.Id;
                report.Name = Identity.Name;
                report.Version = Identity.Version;
            }

            report.Description = Description;
            report.Purpose = Purpose;
            report.ReportStructure = ReportStructure;
            report.ErrorMessage = ErrorMessage;
            // The short codes Status, ReportFlavour, ReportTemplate, GroupingLevel, ReportColour
            // and Summarized pass through unchanged. No range check is made here.
            report.Status = Status;

            if (Process != null)
            {
                report.ProcessID = Process.Id;
                report.ProcessName = Process.Name;
            }

            // The SDK name ReportType maps to the core name TypeOfReport. Keep both names in step
            // when renaming either one.
            report.TypeOfReport = ReportType;
            report.OutputType = OutputType;

            if (LegendField != null)
            {
                // The object created here is replaced at once by the result of ConvertToCoreModel
                // on the next line. Only the converted field ends up in the report.
                report.LegendField = new DalsaTix.Core.Model.Server.DisplayField();
                report.LegendField = LegendField.ConvertToCoreModel();
            }

            if (ValueField != null)
            {
                report.ValueField = new DalsaTix.Core.Model.Server.DisplayField();
                report.ValueField = ValueField.ConvertToCoreModel();
            }

            if (LockedBy != null)
            {
                // As with the display fields, the placeholder identity is overwritten by the
                // converted LockedBy on the next line.
                report.LockedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                report.LockedBy = LockedBy.ConvertToCoreModel();
            }

            report.ReportFlavour = ReportFlavour;
            report.ReportTemplate = ReportTemplate;
            report.GroupingLevel = GroupingLevel;
            report.ReportColour = ReportColour;
            report.Summarized = Summarized;
            if (CategoryIdentity != null)
            {
                report.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
            }
            return report;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">Report of core model.</param>
        /// <exception cref="ArgumentValidator">ArgumentValidator.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.Report coreModelObject)
        {
            // Throws before any property is changed when the argument is null, so a failed call
            // leaves this instance as it was.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The identity members are only rebuilt when the core id is non-empty. With an empty
            // id, the current value of the member is kept instead of being cleared.
            if (!string.IsNullOrEmpty(coreModelObject.LinkedReportID))
            {
                LinkedReport = new ReportIdentity();
                LinkedReport.Id = coreModelObject.LinkedReportID;
                LinkedReport.Name = coreModelObject.LinkedReportName;
            }

            // The core PrimaryResource string goes into Id here, which ConvertToCoreModel reads
            // when Name is empty. See the note in that method.
            if (!string.IsNullOrEmpty(coreModelObject.PrimaryResource))
            {
                PrimaryResource = new ResourceIdentity();
                PrimaryResource.Id = coreModelObject.PrimaryResource;
            }

            DateTimeCreated = coreModelObject.DateTimeCreated;
            // Only the id is known for CreatedBy and LastModifiedBy, so their Name stays unset.
            if (!string.IsNullOrEmpty(coreModelObject.CreatedBy))
            {
                CreatedBy = new ResourceIdentity();
                CreatedBy.Id = coreModelObject.CreatedBy;
            }

            DateTimeModified = coreModelObject.DateTimeModified;
            if (!string.IsNullOrEmpty(coreModelObject.LastModifiedBy))
            {
                LastModifiedBy = new ResourceIdentity();
                LastModifiedBy.Id = coreModelObject.LastModifiedBy;
            }

            // Unlike the other identities, the work queue is always replaced. Its id and name may
            // both be null or empty.
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            WorkQueueDefinition.Id = coreModelObject.WQDefId;
            WorkQueueDefinition.Name = coreModelObject.WQDefName;

            // The nested collections and fields are replaced only when the core value is non-null.
            // Otherwise any existing SDK value is kept.
            if (coreModelObject.RuntimeFilterFields != null)
            {
                RuntimeFilterFields = new FilterFieldCollection();
                RuntimeFilterFields.ConvertFromCoreModel(coreModelObject.RuntimeFilterFields);
            }

            if (coreModelObject.FilterFields != null)
            {
                FilterFields = new FilterFieldCollection();
                FilterFields.ConvertFromCoreModel(coreModelObject.FilterFields);
            }

            if (coreModelObject.DisplayFields != null)
            {
                DisplayFields = new DisplayFieldCollection();
                DisplayFields.ConvertFromCoreModel(coreModelObject.DisplayFields);
            }

            if (coreModelObject.ReportACL != null)
            {
                ReportACL = new ReportACLCollection();
                ReportACL.ConvertFromCoreModel(coreModelObject.ReportACL);
            }

            // The version is copied together with the id and name. A report with an empty core ID
            // keeps its previous Identity, version included.
            if (!string.IsNullOrEmpty(coreModelObject.ID))
            {
                Identity = new ReportIdentity();
                Identity.Id = coreModelObject.ID;
                Identity.Name = coreModelObject.Name;
                Identity.Version = coreModelObject.Version;
            }

            Description = coreModelObject.Description;
            Purpose = coreModelObject.Purpose;
            ReportStructure = coreModelObject.ReportStructure;
            ErrorMessage = coreModelObject.ErrorMessage;
            Status = coreModelObject.Status;

            if (!string.IsNullOrEmpty(coreModelObject.ProcessID))
            {
                Process = new ProcessIdentity();
                Process.Id = coreModelObject.ProcessID;
                Process.Name = coreModelObject.ProcessName;
            }

            // TypeOfReport in the core model becomes ReportType here, which mirrors
            // ConvertToCoreModel.
            ReportType = coreModelObject.TypeOfReport;
            OutputType = coreModelObject.OutputType;

            if (coreModelObject.LegendField != null)
            {
                LegendField = new DisplayField();
                LegendField.ConvertFromCoreModel(coreModelObject.LegendField);
            }

            if (coreModelObject.ValueField != null)
            {
                ValueField = new DisplayField();
                ValueField.ConvertFromCoreModel(coreModelObject.ValueField);
            }

            if (coreModelObject.LockedBy != null)
            {
                LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            ReportFlavour = coreModelObject.ReportFlavour;
            ReportTemplate = coreModelObject.ReportTemplate;
            GroupingLevel = coreModelObject.GroupingLevel;
            ReportColour = coreModelObject.ReportColour;
            Summarized = coreModelObject.Summarized;
            if (coreModelObject.CategoryIdentity != null)
            {
                CategoryIdentity = new CategoryIdentity();
                CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
        }

        #endregion
    }

    /// <summary>
    ///   Represents the ReportACL.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportACL : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ReportACLs>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="ReportACL" /> class.
        /// </summary>
        public ReportACL()
        {
        }

        #region Properties

        /// <summary>
        ///   Gets or sets the Type of the Access.
        /// </summary>
        [DataMember]
        public int AccessType { get; set; }

        /// <summary>
        ///   Gets or sets a resource identifier of a resource having access.
        /// </summary>
        [DataMember]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        ///   Gets or sets the Mode.
        /// </summary>
        [DataMember]
        public string Mode { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        ///   Gets or sets the <seealso cref="ExtensionDataObject" /> that stores any extra information
        ///   supplied by data contract extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<ReportACLs> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>Returns ReportACLs.</returns>
        public DalsaTix.Core.Model.Server.ReportACLs ConvertToCoreModel()
        {
            // Builds a fresh core access entry. AccessType and Mode are always copied, and the
            // resource fields only when Resource is set.
            DalsaTix.Core.Model.Server.ReportACLs reportAclObj = new DalsaTix.Core.Model.Server.ReportACLs();
            reportAclObj.AccessType = this.AccessType;
            if (Resource != null)
            {
                reportAclObj.ResourceID = Resource.Id;
                reportAclObj.ResourceName = Resource.Name;
            }

            reportAclObj.Mode = this.Mode;
            return reportAclObj;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">ReportACLs of core model.</param>
        /// <exception cref="ArgumentValidator">ArgumentValidator.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ReportACLs coreModelObject)
        {
            // Throws on a null argument before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AccessType = coreModelObject.AccessType;
            // A ResourceIdentity is always created, even when the core ResourceID and ResourceName
            // are both null. So Resource is never null after this call.
            this.Resource = new ResourceIdentity() { Id = coreModelObject.ResourceID, Name = coreModelObject.ResourceName };
            this.Mode = coreModelObject.Mode;
        }

        #endregion
    }

    /// <summary>
    ///   Represents a collection of ReportACL.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "ACL is a technology platform")]
    [CollectionDataContract(Name = "ReportACLCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportACLCollection : BaseCollection<ReportACL, DalsaTix.Core.Model.Server.ReportACLs>
    {
    }
}
