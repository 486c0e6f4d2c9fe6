namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// The job activity summary2.
    /// </summary>
    [DataContract(Name = "JobActivitySummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitySummary2 : JobActivitySummary, IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobActivitySummary>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobActivitySummary2()
        {
        }

        #region ICoreModelConvertible<CoreModel.JobActivitySummary> Members

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public new void ConvertFromCoreModel(CoreModel.JobActivitySummary coreModelObject)
        {
            // There is no ConvertToCoreModel here, so the inherited one is used. This method adds
            // only the argument check before delegating to the base.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);
        }

        #endregion
    }
}
