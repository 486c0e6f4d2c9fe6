/*
 * Holds a list of process summaries as build form data and converts it to and from the matching
 * core model type. ConvertToCoreModel first fills the shared base fields through the inherited
 * conversion, then copies each converted process summary into the core object's collection.
 * ConvertFromCoreModel fills the base fields, then loads the core processes into the collection
 * the constructor created.
 */
namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Represents BuildScanCNJFormData
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "This is OK")]
    [DataContract(Name = "BuildScanCNJFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildScanCNJFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The processes.
        /// </summary>
        private ProcessSummaryCollection processes;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildScanCNJFormData" /> class.
        /// </summary>
        public BuildScanCNJFormData()
        {
            // ConvertFromCoreModel loads into this collection rather than creating its own, so it
            // relies on the collection being set here.
            this.Processes = new ProcessSummaryCollection();
        }

        /// <summary>
        /// Gets or sets the processes.
        /// </summary>
        /// <value>
        /// The processes.
        /// </value>
        [DataMember(Name = "Processes", Order = 1, IsRequired = false)]
        public ProcessSummaryCollection Processes
        {
            get
            {
                return this.processes;
            }

            set
            {
                this.processes = value;
                this.OnPropertyChanged("Processes");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of BuildFormData.
        /// </returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.BuildForms.BuildScanCNJFormData baseFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildScanCNJFormData();
            // The inherited overload fills the base form fields into the new core object; its
            // result is cast back to the CNJ core type so that Processes can be set.
            baseFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildScanCNJFormData)this.ConvertToCoreModel(baseFormData);
            if (this.Processes != null)
            {
                // The collection is converted as a whole, then its items are copied one by one
                // into the core object's own collection.
                foreach (DalsaTix.Core.Model.Processes.ProcessSummary node in this.Processes.ConvertToCoreModel())
                {
                    // The core collection is created only when the first item arrives; for
                    // example, with two summaries it is created once, before the first Add, and
                    // both are added to it.
                    if (baseFormData.Processes == null)
                    {
                        baseFormData.Processes = new DalsaTix.Core.Model.Processes.ProcessSummaryCollection();
                    }

                    baseFormData.Processes.Add(node);
                }
            }

            return baseFormData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object must be the CNJ core type for its Processes to be read.
            DalsaTix.Core.Model.Forms.BuildForms.BuildScanCNJFormData baseFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildScanCNJFormData;
            base.ConvertFromCoreModel(coreModelObject);
            // The core processes go into the collection this instance already holds.
            this.Processes.ConvertFromCoreModel(baseFormData.Processes);
        }
    }
}
