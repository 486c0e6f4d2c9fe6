/*
 * Adds the document fields and variables returned by a job to the base progress output. Each
 * conversion runs the base conversion first and then handles the two collections. The identity,
 * status, activities and ids are therefore handled only in the base class.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Variables;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Table Class for Process Instance.
    /// </summary>
    [DataContract(Name = "JobWithDocumentsProgressOutput2", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobWithDocumentsProgressOutput2 : JobWithDocumentsProgressOutput
    {
        #region Constructor

        public JobWithDocumentsProgressOutput2()
        {
            // Both collections are created here because ConvertFromCoreModel fills them in place
            // without null checks.
            ReturnedDocumentFields = new DocumentFieldsCollection();
            ReturnedVariables = new VariableValueCollection();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the ReturnedDocumentFields.
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields", IsRequired = false, Order = 6)]
        public DocumentFieldsCollection ReturnedDocumentFields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the ReturnedVariables.
        /// </summary>
        [DataMember(Name = "ReturnedVariables", IsRequired = false, Order = 7)]
        public VariableValueCollection ReturnedVariables
        {
            get;
            set;
        }

        #endregion Public Proprties

        #region Public Methods

        /// <summary>
        /// Declared with new rather than override, so a call through a
        /// JobWithDocumentsProgressOutput reference runs the base version and skips both returned
        /// collections.
        /// </summary>
        public new DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput converterCoreModel = base.ConvertToCoreModel();
            // Items are added to collections on the core object built by the base call, so those
            // collections must exist; a null SDK collection contributes nothing.
            if (ReturnedDocumentFields != null)
            {
                foreach (var returned in ReturnedDocumentFields.ConvertToCoreModel())
                {
                    converterCoreModel.ReturnedDocumentFields.Add(returned);
                }
            }
            if (ReturnedVariables != null)
            {
                foreach (var variable in ReturnedVariables.ConvertToCoreModel())
                {
                    converterCoreModel.ReturnedVariables.Add(variable);
                }
            }
            return converterCoreModel;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base call sets status, identity, activities and ids; a null core collection
            // leaves the matching SDK collection unchanged.
            base.ConvertFromCoreModel(coreModelObject);

            if (coreModelObject.ReturnedVariables != null)
            {
                ReturnedVariables.ConvertFromCoreModel(coreModelObject.ReturnedVariables);
            }

            if (coreModelObject.ReturnedDocumentFields != null)
            {
                ReturnedDocumentFields.ConvertFromCoreModel(coreModelObject.ReturnedDocumentFields);
            }
        }

        #endregion
    }
}
