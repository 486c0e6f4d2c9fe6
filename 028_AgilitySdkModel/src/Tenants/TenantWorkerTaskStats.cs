/*
 * Carries worker-task statistics across the SDK boundary: four grouped-count collections and nine
 * time periods for time spent, pending and taken, and converts them to and from the core model.
 * The class has no constructor, so every member starts as null and each one stays null until it is
 * set or converted. ConvertFromCoreModel fills this object from a core object by building fresh
 * SDK members. ConvertToCoreModel builds a new core object on each call. Both methods test every
 * member for null on its own, so any subset of statistics can be present.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// WorkerTask Stats.
    /// </summary>
    [DataContract]
    public class TenantWorkerTaskStats : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats>
    {
        /// <summary>
        /// Count by Tenant.
        /// </summary>
        [DataMember(IsRequired = false, Order = 0)]
        public GroupByCountCollection CountByTenant { get; set; }

        /// <summary>
        /// Count By deployment.
        /// </summary>
        [DataMember(IsRequired = false, Order = 1)]
        public GroupByCountCollection CountByDeployment { get; set; }

        /// <summary>
        /// Count by Environment.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public GroupByCountCollection CountByEnvironment { get; set; }

        /// <summary>
        /// Count by status.
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public GroupByCountCollection CountByStatus { get; set; }

        /// <summary>
        /// Max<see cref="TimePeriod"/> Spend.
        /// </summary>
        [DataMember(IsRequired = false, Order = 4)]
        public TimePeriod MaxTimeSpent { get; set; }

        /// <summary>
        /// Min<see cref="TimePeriod"/> Spend.
        /// </summary>
        [DataMember(IsRequired = false, Order = 5)]
        public TimePeriod MinTimeSpent { get; set; }

        /// <summary>
        /// Average<see cref="TimePeriod"/> Spend.
        /// </summary>
        [DataMember(IsRequired = false, Order = 6)]
        public TimePeriod AverageTimeSpent { get; set; }

        /// <summary>
        /// Max<see cref="TimePeriod"/> Pending to run.
        /// </summary>
        [DataMember(IsRequired = false, Order = 7)]
        public TimePeriod MaxTimePending { get; set; }

        /// <summary>
        /// Min<see cref="TimePeriod"/> Pending to run.
        /// </summary>
        [DataMember(IsRequired = false, Order = 8)]
        public TimePeriod MinTimePending { get; set; }

        /// <summary>
        /// Average<see cref="TimePeriod"/> Pending.
        /// </summary>
        [DataMember(IsRequired = false, Order = 9)]
        public TimePeriod AverageTimePending { get; set; }

        /// <summary>
        /// Max<see cref="TimePeriod"/> To Get FInished.
        /// </summary>
        [DataMember(IsRequired = false, Order = 10)]
        public TimePeriod MaxTimeTaken { get; set; }

        /// <summary>
        /// Min<see cref="TimePeriod"/> To Get Finished.
        /// </summary>
        [DataMember(IsRequired = false, Order = 11)]
        public TimePeriod MinTimeTaken { get; set; }

        /// <summary>
        /// Average<see cref="TimePeriod"/> To get Finished.
        /// </summary>
        [DataMember(IsRequired = false, Order = 12)]
        public TimePeriod AverageTimeTaken { get; set; }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<TenantWorkerTaskStats>

        /// <summary>
        /// Convert from its <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats"/> representation.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats coreModelObject)
        {
            // A null argument is rejected before any property is touched, so this object is left
            // as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            // A time period is copied only when the core value is present; a null core value
            // leaves the matching SDK property holding its earlier value rather than resetting it
            // to null.
            if (coreModelObject.AverageTimePending != null)
            {
                // A new TimePeriod is created on each call instead of converting into the existing
                // one, so a TimePeriod handed out earlier is not altered by this conversion.
                AverageTimePending = new TimePeriod();
                AverageTimePending.ConvertFromCoreModel(coreModelObject.AverageTimePending);
            }

            // The nine time-period blocks do not depend on one another, so their order has no
            // effect on the result.
            if (coreModelObject.AverageTimeSpent != null)
            {
                AverageTimeSpent = new TimePeriod();
                AverageTimeSpent.ConvertFromCoreModel(coreModelObject.AverageTimeSpent);
            }
            if (coreModelObject.AverageTimeTaken != null)
            {
                AverageTimeTaken = new TimePeriod();
                AverageTimeTaken.ConvertFromCoreModel(coreModelObject.AverageTimeTaken);
            }
            // Max, min and average values are each copied on their own terms; nothing here checks
            // that a minimum is not above its maximum.
            if (coreModelObject.MaxTimePending != null)
            {
                MaxTimePending = new TimePeriod();
                MaxTimePending.ConvertFromCoreModel(coreModelObject.MaxTimePending);
            }
            if (coreModelObject.MaxTimeSpent != null)
            {
                MaxTimeSpent = new TimePeriod();
                MaxTimeSpent.ConvertFromCoreModel(coreModelObject.MaxTimeSpent);
            }
            if (coreModelObject.MaxTimeTaken != null)
            {
                MaxTimeTaken = new TimePeriod();
                MaxTimeTaken.ConvertFromCoreModel(coreModelObject.MaxTimeTaken);
            }
            if (coreModelObject.MinTimePending != null)
            {
                MinTimePending = new TimePeriod();
                MinTimePending.ConvertFromCoreModel(coreModelObject.MinTimePending);
            }
            if (coreModelObject.MinTimeSpent != null)
            {
                MinTimeSpent = new TimePeriod();
                MinTimeSpent.ConvertFromCoreModel(coreModelObject.MinTimeSpent);
            }
            if (coreModelObject.MinTimeTaken != null)
            {
                MinTimeTaken = new TimePeriod();
                MinTimeTaken.ConvertFromCoreModel(coreModelObject.MinTimeTaken);
            }

            // Each count collection is rebuilt as a new empty GroupByCountCollection and then
            // filled by that collection's own ConvertFromCoreModel.
            if (coreModelObject.CountByDeployment != null)
            {
                CountByDeployment = new GroupByCountCollection();
                CountByDeployment.ConvertFromCoreModel(coreModelObject.CountByDeployment);
            }

            if (coreModelObject.CountByEnvironment != null)
            {
                CountByEnvironment = new GroupByCountCollection();
                CountByEnvironment.ConvertFromCoreModel(coreModelObject.CountByEnvironment);
            }

            if (coreModelObject.CountByStatus != null)
            {
                CountByStatus = new GroupByCountCollection();
                CountByStatus.ConvertFromCoreModel(coreModelObject.CountByStatus);
            }

            // As with the time periods, a null core collection keeps the SDK collection's earlier
            // value.
            if (coreModelObject.CountByTenant != null)
            {
                CountByTenant = new GroupByCountCollection();
                CountByTenant.ConvertFromCoreModel(coreModelObject.CountByTenant);
            }

        }

        /// <summary>
        /// Convert this object to <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats"/> representation.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats ConvertToCoreModel()
        {
            // Properties that are skipped below because they are null keep whatever the core type
            // sets by default.
            var returnObject = new DalsaTix.Core.Model.Tenants.TenantWorkerTaskStats();

            // A null SDK time period is skipped rather than converted, so the core object never
            // receives a conversion of a missing value.
            if (AverageTimePending != null)
            {
                returnObject.AverageTimePending = AverageTimePending.ConvertToCoreModel();
            }

            if (AverageTimeSpent != null)
            {
                returnObject.AverageTimeSpent = AverageTimeSpent.ConvertToCoreModel();
            }
            if (AverageTimeTaken != null)
            {
                returnObject.AverageTimeTaken = AverageTimeTaken.ConvertToCoreModel();
            }
            if (MaxTimePending != null)
            {
                returnObject.MaxTimePending = MaxTimePending.ConvertToCoreModel();
            }
            if (MaxTimeSpent != null)
            {
                returnObject.MaxTimeSpent = MaxTimeSpent.ConvertToCoreModel();
            }
            if (MaxTimeTaken != null)
            {
                returnObject.MaxTimeTaken = MaxTimeTaken.ConvertToCoreModel();
            }
            if (MinTimePending != null)
            {
                returnObject.MinTimePending = MinTimePending.ConvertToCoreModel();
            }
            if (MinTimeSpent != null)
            {
                returnObject.MinTimeSpent = MinTimeSpent.ConvertToCoreModel();
            }
            if (MinTimeTaken != null)
            {
                returnObject.MinTimeTaken = MinTimeTaken.ConvertToCoreModel();
            }
            // Collections are skipped when null, so a null SDK collection does not become an empty
            // core collection.
            if (CountByDeployment != null)
            {
                // The core object gets its own GroupByCountCollection, which is filled from the
                // converted items.
                returnObject.CountByDeployment = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();
                // For example, if CountByDeployment holds two grouped counts, the conversion
                // yields two core GroupByCount items, and both are added in enumeration order, so
                // the new core collection ends up with the same two entries.
                foreach (DalsaTix.Core.Model.Tenants.GroupByCount workItem in CountByDeployment.ConvertToCoreModel())
                {
                    returnObject.CountByDeployment.Add(workItem);
                }
            }
            // Same copy-into-new-collection pattern as CountByDeployment, for the environment
            // grouping.
            if (CountByEnvironment != null)
            {
                returnObject.CountByEnvironment = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();
                foreach (DalsaTix.Core.Model.Tenants.GroupByCount workItem in CountByEnvironment.ConvertToCoreModel())
                {
                    returnObject.CountByEnvironment.Add(workItem);
                }

            }
            // Same pattern for the status grouping; an SDK collection that is present but empty
            // yields an empty, non-null core collection.
            if (CountByStatus != null)
            {
                returnObject.CountByStatus = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();
                foreach (DalsaTix.Core.Model.Tenants.GroupByCount workItem in CountByStatus.ConvertToCoreModel())
                {
                    returnObject.CountByStatus.Add(workItem);
                }
            }
            // Same pattern for the tenant grouping.
            if (CountByTenant != null)
            {
                returnObject.CountByTenant = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();
                foreach (DalsaTix.Core.Model.Tenants.GroupByCount workItem in CountByTenant.ConvertToCoreModel())
                {
                    returnObject.CountByTenant.Add(workItem);
                }
            }


            // The core object is built fresh on each call, and each of its count collections is a
            // new instance created here.
            return returnObject;
        }
        #endregion
    }
}
