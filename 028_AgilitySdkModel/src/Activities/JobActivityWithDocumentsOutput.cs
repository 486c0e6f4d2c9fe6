using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains information about an activity.
    /// </summary>
    [DataContract(Name = "JobActivityWithDocumentsOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityWithDocumentsOutput : JobActivityOutput, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput>, IExtensibleDataObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobActivityWithDocumentsOutput()
        {
            // Instances built in code start with an empty document collection, so
            // ConvertToCoreModel can enumerate Documents without creating it first.
            Documents = new Capture.RuntimeDocumentCollection();
        }

        /// <summary>
        /// The documents
        /// </summary>
        [DataMember(Name="Documents", Order=1, IsRequired=false)]
        public Sdk.Model.Capture.RuntimeDocumentCollection Documents { get; set; }

        /// <summary>
        /// Converts the object to a DalsaTix.Core.Model.JobActivityWithDocumentsOutput
        /// </summary>
        public DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput jawdo = new DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput();
            // A null OutputVariables adds nothing, and the core object keeps whatever variable
            // list its own constructor gave it.
            if (this.OutputVariables != null)
                foreach (DalsaTix.Core.Model.Variables.Variable v in this.OutputVariables.ConvertToCoreModel())
                    jawdo.OutputVariables.Add(v);
            jawdo.Cost = this.Cost;
            jawdo.SetTime = this.SetTime;

            // Converted documents are appended to the core object's Documents collection, in the
            // order the SDK collection yields them. A null Documents (a message without it, since
            // deserialization runs no constructor) adds nothing.
            if (this.Documents != null)
                foreach (DalsaTix.Core.Model.Capture.RuntimeDocument d in Documents.ConvertToCoreModel())
                    jawdo.Documents.Add(d);

            return jawdo;
        }

        /// <summary>
        /// Converts to the current instance's values from the provided Core JobActivityWithDocumentsOutput object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityWithDocumentsOutput coreModelObject)
        {
            // Throws for a null argument before any state is touched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Only the document collection is filled from the core object here.
            this.Documents.ConvertFromCoreModel(coreModelObject.Documents);
        }
    }
}
