/*
 * Extends the work summary filter with an optional resource identity, converting the base members
 * first and then the resource in each direction.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities
{
    [DataContract(Name = "WorkSummaryFilter2",
                    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkSummaryFilter2 : WorkSummaryFilter
    {
        /// <summary>
        /// Derived data members are serialized after the base members, so Order 1 here still places
        /// ResourceIdentity after GetIndividualSummary.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        #region ICoreModelConvertible<WorkSummaryFilter>

        /// <summary>
        /// Hides rather than overrides the base method, so a call through a WorkSummaryFilter
        /// reference runs the base version and drops ResourceIdentity; the same holds for
        /// ConvertFromCoreModel.
        /// </summary>
        public new CoreModel.Activities.WorkSummaryFilter ConvertToCoreModel()
        {
            var workSummaryFilter = base.ConvertToCoreModel();
            if (ResourceIdentity != null)
            {
                workSummaryFilter.ResourceIdentity = new CoreModel.Resources.ResourceIdentity();
                workSummaryFilter.ResourceIdentity = ResourceIdentity.ConvertToCoreModel();
            }
            return workSummaryFilter;
        }

        public new void ConvertFromCoreModel(CoreModel.Activities.WorkSummaryFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            if (coreModelObject.ResourceIdentity != null)
            {
                ResourceIdentity = new ResourceIdentity();
                ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
        }

        #endregion
    }
}
