/*
 * Carries the settings an import action uses to create jobs and converts them to and from the core
 * model's ImportActionSettings. These settings are a job type code, the process to start, variable
 * mappings and two case-reference expressions. The job type is not copied verbatim: the values 5
 * and 6 on this side correspond to 1 and 2 in the core model. Nested objects are converted through
 * their own ConvertToCoreModel and ConvertFromCoreModel methods, and each nested step is skipped
 * when its source is null.
 */
namespace Agility.Sdk.Model.Capture.Import
{
    using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Model.Processes;
    using Model.Interfaces.CoreModelConversion;

	/// <summary>
    /// This class represents the ImportActionSettings
    /// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportActionSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportActionSettings>
	{
        #region Fields
        /// <summary>
        /// The job type is a raw short that the conversion methods translate, so the same job type
        /// can hold different numbers here and in the core model.
        /// </summary>
        private short createJobType;
        private ImportVariableMappingCollection mappedVariables;
        private ProcessIdentity createJobProcess;
        private string caseRefRegularExpression;
        private string caseRefXSLExpression;
        #endregion

        #region Constructor

        /// <summary>
        /// Starts with an empty process identity and an empty mapping collection.
        /// ConvertFromCoreModel later fills these in place rather than replacing them.
        /// </summary>
        public ImportActionSettings()
        {
            this.CreateJobProcess = new ProcessIdentity();
            this.MappedVariables = new ImportVariableMappingCollection();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the CreateJobType property
        /// </summary>
        [DataMember]
        public short CreateJobType
        {
            get
            {
                return this.createJobType;
            }
            set
            {
                this.createJobType = value;
            }
        }

        /// <summary>
        /// Gets or sets the CreateJobProcess property
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess
        {
            get
            {
                return this.createJobProcess;
            }
            set
            {
                this.createJobProcess = value;
            }
        }

        /// <summary>
        /// Gets or sets the MappedVariables property
        /// </summary>
        [DataMember]
        public ImportVariableMappingCollection MappedVariables
        {
            get
            {
                return this.mappedVariables;
            }
            // Null is accepted here. ConvertToCoreModel skips a null collection and leaves the
            // core object's mappings as its own constructor made them.
            set
            {
                this.mappedVariables = value;
            }
        }

        /// <summary>
        /// Gets or sets the CaseRefRegularExpression property
        /// </summary>
        [DataMember]
        public string CaseRefRegularExpression
        {
            get
            {
                return this.caseRefRegularExpression;
            }
            set
            {
                this.caseRefRegularExpression = value;
            }
        }

        /// <summary>
        /// Gets or sets the CaseRefXSLExpression property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSL", Justification = "ok")]
        [DataMember]
        public string CaseRefXSLExpression
        {
            get
            {
                return this.caseRefXSLExpression;
            }
            set
            {
                this.caseRefXSLExpression = value;
            }
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members that are not declared by this contract, so they survive a
        /// deserialize-then-serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportActionSettings> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportActionSettings ConvertToCoreModel()
        {
            // A new core object is built on every call, and the current object is only read.
            DalsaTix.Core.Model.Capture.Import.ImportActionSettings jobSettings = new DalsaTix.Core.Model.Capture.Import.ImportActionSettings();

            jobSettings.CaseRefRegularExpression = this.CaseRefRegularExpression;
            jobSettings.CaseRefXSLExpression = this.CaseRefXSLExpression;
            jobSettings.CreateJobType = this.CreateJobType;
            // Translates the job type: 5 becomes 1 and 6 becomes 2. Any other value, for example
            // 3, keeps the number given by the plain assignment above.
            if (this.CreateJobType == 5)
                jobSettings.CreateJobType = 1;
            else if (this.CreateJobType == 6)
                jobSettings.CreateJobType = 2;

            // The process identity is converted only when it is set. Otherwise the core object
            // keeps whatever its own constructor gave it.
            if (CreateJobProcess != null)
                jobSettings.CreateJobProcess = this.CreateJobProcess.ConvertToCoreModel();
            if (MappedVariables != null)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Import.ImportVariableMapping> mappedVariables = this.MappedVariables.ConvertToCoreModel();
                // The core object may come without a mapping collection, so one is created before
                // the converted items are appended to it.
                if (jobSettings.MappedVariables == null)
                    jobSettings.MappedVariables = new DalsaTix.Core.Model.Capture.Import.ImportVariableMappingCollection();

                // Items are added one at a time because the converted result is typed as a general
                // core BaseCollection rather than the core ImportVariableMappingCollection.
                foreach (DalsaTix.Core.Model.Capture.Import.ImportVariableMapping var in mappedVariables)
                    jobSettings.MappedVariables.Add(var);
            }
            return jobSettings;
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportActionSettings coreModelObject)
        {
            // The argument is checked before any property is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.CaseRefRegularExpression = coreModelObject.CaseRefRegularExpression;
            this.CaseRefXSLExpression = coreModelObject.CaseRefXSLExpression;
            this.CreateJobType = coreModelObject.CreateJobType;
            // Reverses the mapping in ConvertToCoreModel: core 1 becomes 5 and core 2 becomes 6.
            // The second test reads this.CreateJobType, which at that point equals the core value
            // just copied, so it checks the same number.
            if(coreModelObject.CreateJobType == 1)
                this.CreateJobType = 5;
            else if(this.CreateJobType == 2)
                this.CreateJobType = 6;

            // Fills the existing CreateJobProcess instance in place instead of replacing it, so
            // that instance must be present. A null core process leaves the current one untouched.
            if (coreModelObject.CreateJobProcess != null)
                this.CreateJobProcess.ConvertFromCoreModel(coreModelObject.CreateJobProcess);

            // The mappings are likewise loaded into the existing collection. A null core
            // collection leaves the current mappings as they are.
            if (coreModelObject.MappedVariables != null)
                this.MappedVariables.ConvertFromCoreModel(coreModelObject.MappedVariables);
        }
        #endregion
    }
}
