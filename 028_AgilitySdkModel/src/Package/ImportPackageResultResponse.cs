/*
 * Carries the outcome of a package import over the service data contract and converts it to and
 * from the core model type of the same name. The outcome is a set of error collections per
 * imported area, error infos for business alerts, events and targets, page rendition warnings, and
 * test suite errors and warnings. The constructor gives each member an empty instance, and both
 * conversion methods rely on that, because they call into this object's existing members instead
 * of creating new ones. ConvertToCoreModel builds a fresh core object, while ConvertFromCoreModel
 * fills this instance in place. The DataMember Order values 1 to 11 fix the element order on the
 * wire.
 */
namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class that holds the errors and warnings reported on Import
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportPackageResultResponse : ICoreModelConvertible<DalsaTix.Core.Model.Package.ImportPackageResultResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPackageResultResponse" /> class.
        /// </summary>
        public ImportPackageResultResponse()
        {
            // Each member starts as an empty instance so the conversion methods can call into it
            // without null checks; DataContractSerializer does not run constructors, so a member
            // missing from a received message is null rather than empty.
            this.ProcessImportErrors = new Processes.ProcessImportErrorCollection();
            this.FormImportErrors = new Forms.FormImportErrorCollection();
            this.DashboardImportErrors = new Server.StringCollection();
            this.BusinessAlertImportErrors = new Processes.ImportErrorsInfo();
            this.BusinessTargetImportErrors = new Processes.ImportErrorsInfo();
            this.BusinessEventImportErrors = new Processes.ImportErrorsInfo();
            this.WorkAllocationRuleImportErrors = new WorkAllocation.WorkAllocationRuleImportErrorCollection();
            this.ReportImportErrors = new Reports.ReportImportErrorCollection();
            this.LocalisationStringsImportErrors = new Server.LocalisationStringsImportErrorCollection();
            // The warning info and the test suite collection are set up the same way as the error
            // members, and the conversions treat them the same way.
            this.PageRenditionsImportWarnings = new Processes.ImportWarningsInfo();
            this.TestSuitesImportErrorsWarnings = new Processes.Test.TestSuiteImportErrorWarningCollection();
        }

        /// <summary>
        /// Gets or sets the Process Import Errors
        /// </summary>
        [DataMember(Name = "ProcessImportErrors", Order = 1, IsRequired = false)]
        public Processes.ProcessImportErrorCollection ProcessImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Form Import Errors
        /// </summary>
        [DataMember(Name = "FormImportErrors", Order = 2, IsRequired = false)]
        public Forms.FormImportErrorCollection FormImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Dashboard Import Errors
        /// </summary>
        [DataMember(Name = "DashboardImportErrors", Order = 3, IsRequired = false)]
        public Server.StringCollection DashboardImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Business Alert import Errors.
        /// </summary>
        [DataMember(Name = "BusinessAlertImportErrors", Order = 4, IsRequired = false)]
        public Processes.ImportErrorsInfo BusinessAlertImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Business Event Import Errors.
        /// </summary>
        [DataMember(Name = "BusinessEventImportErrors", Order = 5, IsRequired = false)]
        public Processes.ImportErrorsInfo BusinessEventImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Business Target Import Errors.
        /// </summary>
        [DataMember(Name = "BusinessTargetImportErrors", Order = 6, IsRequired = false)]
        public Processes.ImportErrorsInfo BusinessTargetImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Work Allocation Rule Import Errors.
        /// </summary>
        [DataMember(Name = "WorkAllocationRuleImportErrors", Order = 7, IsRequired = false)]
        public WorkAllocation.WorkAllocationRuleImportErrorCollection WorkAllocationRuleImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Report Import Errors.
        /// </summary>
        [DataMember(Name = "ReportImportErrors", Order = 8, IsRequired = false)]
        public Reports.ReportImportErrorCollection ReportImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Localisation Strings Import Errors.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "oK")]
        [DataMember(Name = "LocalisationStringsImportErrors", Order = 9, IsRequired = false)]
        public Server.LocalisationStringsImportErrorCollection LocalisationStringsImportErrors { get; set; }

        /// <summary>
        /// Gets or sets the Page Renditions Warnings.
        /// </summary>
        [DataMember(Name = "PageRenditionsImportWarnings", Order = 10, IsRequired = false)]
        public Processes.ImportWarningsInfo PageRenditionsImportWarnings { get; set; }

        /// <summary>
        /// Gets or sets the TestSuites Import Errors Warnings.
        /// </summary>
        [DataMember(Name = "TestSuitesImportErrorsWarnings", Order = 11, IsRequired = false)]
        public Processes.Test.TestSuiteImportErrorWarningCollection TestSuitesImportErrorsWarnings { get; set; }

        /// <summary>
        /// Conversion to Core Object
        /// </summary>
        /// <returns>
        /// Core model Representation of object.
        /// It is a one line summary of the method.
        /// </returns>
        public DalsaTix.Core.Model.Package.ImportPackageResultResponse ConvertToCoreModel()
        {
            // The three business error infos and the page rendition warnings are set only when the
            // matching member here is non-null, so a null member leaves that core property as the
            // core constructor set it.
            DalsaTix.Core.Model.Package.ImportPackageResultResponse coreModel = new DalsaTix.Core.Model.Package.ImportPackageResultResponse();

            if (this.BusinessAlertImportErrors != null)
            {
                coreModel.BusinessAlertImportErrors = this.BusinessAlertImportErrors.ConvertToCoreModel();
            }

            if (this.BusinessEventImportErrors != null)
            {
                coreModel.BusinessEventImportErrors = this.BusinessEventImportErrors.ConvertToCoreModel();
            }

            if (this.BusinessTargetImportErrors != null)
            {
                coreModel.BusinessTargetImportErrors = this.BusinessTargetImportErrors.ConvertToCoreModel();
            }

            // Strings are added one by one to the collection the core object already holds, so the
            // two objects keep separate lists; a null DashboardImportErrors on this instance
            // throws at the foreach.
            foreach (string item in this.DashboardImportErrors)
            {
                coreModel.DashboardImportErrors.Add(item);
            }

            // Each collection converts its items into the core object's own collection, passed in
            // as the target, rather than assigning a new one; these six calls have no null check,
            // so each member here must be non-null.
            this.FormImportErrors.ConvertCollectionToCoreModel(coreModel.FormImportErrors);
            this.LocalisationStringsImportErrors.ConvertCollectionToCoreModel(coreModel.LocalisationStringsImportErrors);
            this.ProcessImportErrors.ConvertCollectionToCoreModel(coreModel.ProcessImportErrors);
            this.ReportImportErrors.ConvertCollectionToCoreModel(coreModel.ReportImportErrors);
            this.WorkAllocationRuleImportErrors.ConvertCollectionToCoreModel(coreModel.WorkAllocationRuleImportErrors);
            this.TestSuitesImportErrorsWarnings.ConvertCollectionToCoreModel(coreModel.TestSuitesImportErrorsWarnings);

            // The warnings are converted after the collections, but the steps touch different
            // properties, so their order does not change the result.
            if (this.PageRenditionsImportWarnings != null)
            {
                coreModel.PageRenditionsImportWarnings = this.PageRenditionsImportWarnings.ConvertToCoreModel();
            }            
            
            return coreModel;
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Package.ImportPackageResultResponse coreModelObject)
        {
            // A null argument throws here, before any member of this instance is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);         
         
            // Each call writes into the instance the constructor created instead of replacing it,
            // so a member a caller has set to null throws here even when the core value exists.
            if (coreModelObject.BusinessAlertImportErrors != null)
            {
                this.BusinessAlertImportErrors.ConvertFromCoreModel(coreModelObject.BusinessAlertImportErrors);
            }

            if (coreModelObject.BusinessEventImportErrors != null)
            {
                this.BusinessEventImportErrors.ConvertFromCoreModel(coreModelObject.BusinessEventImportErrors);
            }

            if (coreModelObject.BusinessTargetImportErrors != null)
            {
                this.BusinessTargetImportErrors.ConvertFromCoreModel(coreModelObject.BusinessTargetImportErrors);
            }

            // Entries are appended to what this instance already holds, so converting twice into
            // the same object doubles them; for example, two core strings give four entries after
            // a second call.
            foreach (string item in coreModelObject.DashboardImportErrors)
            {
                this.DashboardImportErrors.Add(item);
            }

            // These six collections are filled in place with no null check on either side, so both
            // the member here and the core collection must exist.
            this.FormImportErrors.ConvertFromCoreModel(coreModelObject.FormImportErrors);
            this.LocalisationStringsImportErrors.ConvertFromCoreModel(coreModelObject.LocalisationStringsImportErrors);
            this.ProcessImportErrors.ConvertFromCoreModel(coreModelObject.ProcessImportErrors);
            this.ReportImportErrors.ConvertFromCoreModel(coreModelObject.ReportImportErrors);
            this.WorkAllocationRuleImportErrors.ConvertFromCoreModel(coreModelObject.WorkAllocationRuleImportErrors);
            this.TestSuitesImportErrorsWarnings.ConvertFromCoreModel(coreModelObject.TestSuitesImportErrorsWarnings);

            // Without core warnings, PageRenditionsImportWarnings keeps the empty instance from
            // the constructor instead of becoming null.
            if (coreModelObject.PageRenditionsImportWarnings != null)
            {
                this.PageRenditionsImportWarnings.ConvertFromCoreModel(coreModelObject.PageRenditionsImportWarnings);
            }
        }
    }
}
