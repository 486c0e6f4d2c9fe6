/*
 * Extends the work queue with a collection of JobActivitySummary2 items and maps it to and from
 * the core work queue. Each conversion runs the base conversion first and then handles the
 * collection. The constructor and ConvertFromCoreModel keep the collection non-null before core
 * data is copied into it.
 */
namespace Agility.Sdk.Model.Activities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Extended version of WorkQueue containing collection of JobActivitySummary2 objects.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    [DataContract(Name = "WorkQueue2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueue2 : WorkQueue, IExtensibleDataObject, ICoreModelConvertible<CoreModel.WorkQueue>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WorkQueue2()
        {
            // Starts as an empty collection, so ConvertFromCoreModel can fill it without creating
            // it first.
            this.JobActivitySummaryCollection = new JobActivitySummary2Collection();
        }

        /// <summary>
        /// Gets or sets the job activity summary collection.
        /// </summary>
        [DataMember(Name = "JobActivitySummary2Collection", Order = 1, IsRequired = false)]
        public JobActivitySummary2Collection JobActivitySummaryCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Converts business object to core model.
        /// </summary>
        /// <returns>Core model.</returns>
        public new CoreModel.WorkQueue ConvertToCoreModel()
        {
            var core = base.ConvertToCoreModel();
            if (this.JobActivitySummaryCollection != null)
            {
                // Each converted summary is appended to the core work queue's collection as the
                // base conversion left it. A null collection here adds nothing.
                foreach (var t in this.JobActivitySummaryCollection.ConvertToCoreModel())
                {
                    core.JobActivitySummaryCollection.Add(t);
                }
            }

            return core;
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public new void ConvertFromCoreModel(CoreModel.WorkQueue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base fields are copied before the collection, so a failure in the collection
            // conversion leaves them already updated.
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.JobActivitySummaryCollection != null)
            {
                // The collection is recreated only if a caller set it to null. When the core
                // collection is null, the current collection is left untouched.
                if (this.JobActivitySummaryCollection == null)
                {
                    this.JobActivitySummaryCollection = new JobActivitySummary2Collection();
                }

                this.JobActivitySummaryCollection.ConvertFromCoreModel(coreModelObject.JobActivitySummaryCollection);
            }
        }
    }
}
