namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class that holds the errors reported on Import
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportPackageResult : ICoreModelConvertible<DalsaTix.Core.Model.Package.ImportPackageResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPackageResult" /> class.
        /// </summary>
        public ImportPackageResult()
        {
            // Every collection and error holder is created here so the conversion methods can use
            // them without null checks. A deserialized instance in which a member came over as
            // explicit null would still fail there.
            this.ProcessImportErrors = new Processes.ProcessImportErrorCollection();
            this.FormImportErrors = new Forms.FormImportErrorCollection();
            this.DashboardImportErrors = new Server.StringCollection();
            this.BusinessAlertImportErrors = new Processes.ImportErrorsInfo();
            this.BusinessTargetImportErrors = new Processes.ImportErrorsInfo();
            this.BusinessEventImportErrors = new Processes.ImportErrorsInfo();
            this.WorkAllocationRuleImportErrors = new WorkAllocation.WorkAllocationRuleImportErrorCollection();
            this.ReportImportErrors = new Reports.ReportImportErrorCollection();
            this.LocalisationStringsImportErrors = new Server.LocalisationStringsImportErrorCollection();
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
        /// Conversion to Core Object
        /// </summary>
        /// <returns>
        /// Core model Representation of object.
        /// It is a one line summary of the method.
        /// </returns>
        public DalsaTix.Core.Model.Package.ImportPackageResult ConvertToCoreModel()
        {
            // The core result's collections are filled in place below, so this depends on its
            // constructor creating them.
            DalsaTix.Core.Model.Package.ImportPackageResult coreModel = new DalsaTix.Core.Model.Package.ImportPackageResult();

            // The business error holders are copied only when present, leaving the core defaults
            // otherwise.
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

            // Throws if DashboardImportErrors has been set to null, because it is enumerated
            // without a check.
            foreach (string item in this.DashboardImportErrors)
            {
                // The strings are copied into the core collection one by one, so the two objects
                // do not share a list.
                coreModel.DashboardImportErrors.Add(item);
            }

            // Each collection writes into the matching core collection; any null collection on
            // either side fails here.
            this.FormImportErrors.ConvertCollectionToCoreModel(coreModel.FormImportErrors);
            this.LocalisationStringsImportErrors.ConvertCollectionToCoreModel(coreModel.LocalisationStringsImportErrors);
            this.ProcessImportErrors.ConvertCollectionToCoreModel(coreModel.ProcessImportErrors);
            this.ReportImportErrors.ConvertCollectionToCoreModel(coreModel.ReportImportErrors);
            this.WorkAllocationRuleImportErrors.ConvertCollectionToCoreModel(coreModel.WorkAllocationRuleImportErrors);

            return coreModel;
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Package.ImportPackageResult coreModelObject)
        {
            // Throws on a null core object before anything is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
               
            // These convert into the holders made by the constructor, so this assumes they were
            // not replaced with null.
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

            // Items are appended, so calling this twice on the same instance duplicates the
            // dashboard errors.
            foreach (string item in coreModelObject.DashboardImportErrors)
            {
                // Appending here keeps any dashboard errors this object already holds.
                this.DashboardImportErrors.Add(item);
            }

            // The core collections must be non-null, because they are passed on without a check.
            this.FormImportErrors.ConvertFromCoreModel(coreModelObject.FormImportErrors);
            this.LocalisationStringsImportErrors.ConvertFromCoreModel(coreModelObject.LocalisationStringsImportErrors);
            this.ProcessImportErrors.ConvertFromCoreModel(coreModelObject.ProcessImportErrors);
            this.ReportImportErrors.ConvertFromCoreModel(coreModelObject.ReportImportErrors);
            this.WorkAllocationRuleImportErrors.ConvertFromCoreModel(coreModelObject.WorkAllocationRuleImportErrors);
        }
    }
}
