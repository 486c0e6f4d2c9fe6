/*
 * Maps productivity data between the serializable SDK contracts and the DalsaTix core model, in
 * both directions, for a single resource and for a team. TeamProductivityInfo holds two
 * collections of ResourceProductivityInfo plus a summary, and hands each element to
 * ResourceProductivityInfo for conversion. Going to the core model, collections are filled through
 * BaseCollection.ConvertCollectionToCoreModel into a target created beforehand. Coming back,
 * elements are rebuilt one by one. ExtensionData lets the data contract serializer keep unknown
 * members when an object is round-tripped.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Productivity
{
    using Core = DalsaTix.Core.Model;
    /// <remarks/>
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class ResourceProductivityInfo : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Productivity.ResourceProductivityInfo>, IExtensibleDataObject
    {
        /// <remarks/>
        [DataMember(Name="ActivitiesCompletedActualDuration", IsRequired=false, Order=1)]
        public TimePeriod ActivitiesCompletedActualDuration { get; set; }

        /// <remarks/>
        [DataMember(Name="ResourceIdentity", IsRequired=false, Order=2)]
        public ResourceIdentity Resource { get; set; }

        /// <remarks/>
        [DataMember(Name="ActivitiesCompletedTargetDuration", IsRequired=false, Order=3)]
        public TimePeriod ActivitiesCompletedTargetDuration { get; set; }

        /// <remarks/>
        [DataMember(Name="TotalActivitiesCompleted", IsRequired=false, Order=4)]
        public int TotalActivitiesCompleted { get; set; }

        /// <remarks/>
        [DataMember(Name="TotalActivitiesDuration", IsRequired=false, Order=5)]
        public TimePeriod TotalActivitiesDuration { get; set; }

        /// <summary>
        /// Required for data contract extensibility.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Productivity.ResourceProductivityInfo ConvertToCoreModel()
        {
            // The three durations and Resource are converted without null checks, so all four must
            // be set before this is called. The int count is copied as is.
            return new DalsaTix.Core.Model.Productivity.ResourceProductivityInfo
            {
                ActivitiesCompletedActualDuration = ActivitiesCompletedActualDuration.ConvertToCoreModel(),
                ActivitiesCompletedTargetDuration = ActivitiesCompletedTargetDuration.ConvertToCoreModel(),
                Resource = Resource.ConvertToCoreModel(),
                TotalActivitiesCompleted = TotalActivitiesCompleted,
                TotalActivitiesDuration = TotalActivitiesDuration.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Productivity.ResourceProductivityInfo coreModelObject)
        {
            // Checks the argument before any of its members are read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each duration gets a fresh TimePeriod that then fills itself from the core value, so
            // an existing instance is replaced rather than updated. This runs even when the core
            // value is null, so that case is left to TimePeriod.ConvertFromCoreModel.
            ActivitiesCompletedActualDuration = new TimePeriod();
            ActivitiesCompletedActualDuration.ConvertFromCoreModel(coreModelObject.ActivitiesCompletedActualDuration);

            ActivitiesCompletedTargetDuration = new TimePeriod();
            ActivitiesCompletedTargetDuration.ConvertFromCoreModel(coreModelObject.ActivitiesCompletedTargetDuration);

            // Resource is likewise always recreated and filled, whether or not the core Resource
            // is null.
            Resource = new ResourceIdentity();
            Resource.ConvertFromCoreModel(coreModelObject.Resource);

            TotalActivitiesCompleted = coreModelObject.TotalActivitiesCompleted;

            // Unlike the two durations above, the total duration is replaced only when present. A
            // null core value leaves the current TotalActivitiesDuration as it was, which is null
            // on a freshly built object.
            if (coreModelObject.TotalActivitiesDuration != null)
            {
                TotalActivitiesDuration = new TimePeriod();
                TotalActivitiesDuration.ConvertFromCoreModel(coreModelObject.TotalActivitiesDuration);
            }
        }

        #endregion
    }

    /// <remarks/>
    [CollectionDataContract(Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class ResourceProductivityInfoCollection : BaseCollection<ResourceProductivityInfo, DalsaTix.Core.Model.Productivity.ResourceProductivityInfo> {}

    /// <remarks/>
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class TeamProductivityInfo : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Productivity.TeamProductivityInfo>, IExtensibleDataObject
    {
        /// <remarks/>
        [DataMember(Name="LoanedResourcesInfo", IsRequired=false, Order=1)]
        public ResourceProductivityInfoCollection LoanedResourcesInfo { get; set; }

        /// <remarks/>
        [DataMember(Name="TeamResourcesInfo", IsRequired=false, Order=2)]
        public ResourceProductivityInfoCollection TeamResourcesInfo { get; set; }

        /// <remarks/>
        [DataMember(Name="TeamSummaryInfo", IsRequired=false, Order=3)]
        public TeamProductivitySummaryInfo TeamSummaryInfo { get; set; }

        /// <summary>
        /// Required for data contract extensibility.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #region ICoreModelConvertible Members

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Productivity.TeamProductivityInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Productivity.TeamProductivityInfo coreModelObject = new DalsaTix.Core.Model.Productivity.TeamProductivityInfo();

            // A null SDK collection leaves the core property unassigned, while an empty one
            // produces an empty core collection. That keeps "absent" and "no items" distinct on
            // the core side.
            if (this.LoanedResourcesInfo != null)
            {
                coreModelObject.LoanedResourcesInfo = new DalsaTix.Core.Model.Productivity.ResourceProductivityInfoCollection();
                // The target collection is created first and passed in, so
                // ConvertCollectionToCoreModel fills it in place rather than returning a new
                // instance.
                this.LoanedResourcesInfo.ConvertCollectionToCoreModel(coreModelObject.LoanedResourcesInfo);
            }

            if (this.TeamResourcesInfo != null)
            {
                coreModelObject.TeamResourcesInfo = new DalsaTix.Core.Model.Productivity.ResourceProductivityInfoCollection();
                this.TeamResourcesInfo.ConvertCollectionToCoreModel(coreModelObject.TeamResourcesInfo);
            }

            // The summary is converted without a null check, so TeamSummaryInfo must be set even
            // when both collections are null.
            coreModelObject.TeamSummaryInfo = this.TeamSummaryInfo.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Productivity.TeamProductivityInfo coreModelObject)
        {
            // The argument is checked here, but each element of the core collections is checked
            // later, by the per-item conversion.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves LoanedResourcesInfo untouched. A non-null one replaces
            // it outright, so items from an earlier conversion are discarded rather than merged.
            if (coreModelObject.LoanedResourcesInfo != null)
            {
                this.LoanedResourcesInfo = new ResourceProductivityInfoCollection();

                foreach (var item in coreModelObject.LoanedResourcesInfo)
                {
                    // Each core item is rebuilt through
                    // ResourceProductivityInfo.ConvertFromCoreModel, so every item must be
                    // non-null. Adding in foreach order keeps the SDK collection in the same order
                    // as the core one; for example, three core entries give three SDK entries in
                    // the same positions.
                    ResourceProductivityInfo resourceProductivityInfoReference1 = new ResourceProductivityInfo();
                    resourceProductivityInfoReference1.ConvertFromCoreModel(item);

                    this.LoanedResourcesInfo.Add(resourceProductivityInfoReference1);
                }
            }

            // Same rules as the loaned resources: null keeps the current value, non-null replaces
            // it with a fresh, order-preserving copy.
            if (coreModelObject.TeamResourcesInfo != null)
            {
                this.TeamResourcesInfo = new ResourceProductivityInfoCollection();

                foreach (var item in coreModelObject.TeamResourcesInfo)
                {
                    ResourceProductivityInfo resourceProductivityInfoReference1 = new ResourceProductivityInfo();
                    resourceProductivityInfoReference1.ConvertFromCoreModel(item);

                    this.TeamResourcesInfo.Add(resourceProductivityInfoReference1);
                }
            }

            // The summary is replaced only when the core object carries one. Otherwise the
            // existing TeamSummaryInfo, possibly null, stays in place.
            if (coreModelObject.TeamSummaryInfo != null)
            {
                this.TeamSummaryInfo = new TeamProductivitySummaryInfo();

                this.TeamSummaryInfo.ConvertFromCoreModel(coreModelObject.TeamSummaryInfo);
            }
        }

        #endregion
    }
}
