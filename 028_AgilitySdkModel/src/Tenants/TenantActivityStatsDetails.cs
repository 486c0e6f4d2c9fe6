/*
 * Carries per-group activity counts and a set of time statistics between the SDK data contract and
 * the core model. Six grouped counts are held as GroupByCountCollection properties and nine
 * durations as TimePeriod properties, all optional on the wire. ConvertToCoreModel builds a fresh
 * core object and fills only the members that are set here, and ConvertFromCoreModel fills this
 * instance from a core object and touches only the members that are set there. Neither method
 * reads or writes ExtensionData, so unknown serialized members stay with the SDK object and are
 * not carried into the core model.
 */
using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Defines the return type for the TenantActivityStats method.
    /// </summary>
    [DataContract(Name = "TenantActivityStatsDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActivityStatsDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantActivityStatsDetails>
    {
        /// <summary>
        /// Count of Activities by Machine.
        /// </summary>
        [DataMember(Name = "CountByMachine", Order = 0, IsRequired = false)]
        public GroupByCountCollection CountByMachine { get; set; }

        /// <summary>
        /// Count of Activities by Tenant.
        /// </summary>
        [DataMember(Name = "CountByTenant", Order = 1, IsRequired = false)]
        public GroupByCountCollection CountByTenant { get; set; }

        /// <summary>
        /// Count of Activities by Deployment.
        /// </summary>
        [DataMember(Name = "CountByDeployment", Order = 2, IsRequired = false)]
        public GroupByCountCollection CountByDeployment { get; set; }

        /// <summary>
        /// Count of Activities by Type.
        /// </summary>
        [DataMember(Name = "CountByType", Order = 3, IsRequired = false)]
        public GroupByCountCollection CountByType { get; set; }

        /// <summary>
        /// Count of Activities by Environment.
        /// </summary>
        [DataMember(Name = "CountByEnvironment", Order = 4, IsRequired = false)]
        public GroupByCountCollection CountByEnvironment { get; set; }

        /// <summary>
        /// Count of Activities by Status.
        /// </summary>
        [DataMember(Name = "CountByStatus", Order = 5, IsRequired = false)]
        public GroupByCountCollection CountByStatus { get; set; }

        /// <summary>
        /// Max time that an Activity has spent in the system across current Tenants.
        /// </summary>
        [DataMember(Name = "MaxTimeSpent", Order = 6, IsRequired = false)]
        public TimePeriod MaxTimeSpent { get; set; }

        /// <summary>
        /// Min time that an Activity has spent in the system across current Tenants.
        /// </summary>
        [DataMember(Name = "MinTimeSpent", Order = 7, IsRequired = false)]
        public TimePeriod MinTimeSpent { get; set; }

        /// <summary>
        /// Average time that an Activity has spent in the system across current Tenants.
        /// </summary>
        [DataMember(Name = "AverageTimeSpent", Order = 8, IsRequired = false)]
        public TimePeriod AverageTimeSpent { get; set; }

        /// <summary>
        /// Max time that a Capture Activity has spent locked across current Tenants.
        /// </summary>
        [DataMember(Name = "MaxTimeLocked", Order = 9, IsRequired = false)]
        public TimePeriod MaxTimeLocked { get; set; }

        /// <summary>
        /// Min time that a Capture Activity has spent locked across current Tenants.
        /// </summary>
        [DataMember(Name = "MinTimeLocked", Order = 10, IsRequired = false)]
        public TimePeriod MinTimeLocked { get; set; }

        /// <summary>
        /// Average time that a Capture Activity has spent locked across current Tenants.
        /// </summary>
        [DataMember(Name = "AverageTimeLocked", Order = 11, IsRequired = false)]
        public TimePeriod AverageTimeLocked { get; set; }

        /// <summary>
        /// Max time that an Activity has spent in the Pending state across current Tenants.
        /// </summary>
        [DataMember(Name = "MaxTimePending", Order = 12, IsRequired = false)]
        public TimePeriod MaxTimePending { get; set; }

        /// <summary>
        /// Min time that an Activity has spent in the Pending state across current Tenants.
        /// </summary>
        [DataMember(Name = "MinTimePending", Order = 13, IsRequired = false)]
        public TimePeriod MinTimePending { get; set; }

        /// <summary>
        /// Average time that an Activity has spent in the Pending state across current Tenants.
        /// </summary>
        [DataMember(Name = "AverageTimePending", Order = 14, IsRequired = false)]
        public TimePeriod AverageTimePending { get; set; }

        /// <summary>
        /// Extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model to Core Model.
        /// </summary>
        /// <returns>The Core Model.</returns>
        public global::DalsaTix.Core.Model.Tenants.TenantActivityStatsDetails ConvertToCoreModel()
        {
            // A new core object is built on every call, and the six core count collections below
            // are always new instances; members skipped by the null checks keep whatever the core
            // type's constructor gives them.
            global::DalsaTix.Core.Model.Tenants.TenantActivityStatsDetails coreModel =
                new global::DalsaTix.Core.Model.Tenants.TenantActivityStatsDetails();

            // Null and empty are kept apart: a null CountByMachine leaves the core property
            // unassigned, while an empty one still produces a new, empty core collection.
            if (this.CountByMachine != null)
            {
                coreModel.CountByMachine = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                // Whatever the SDK collection's own ConvertToCoreModel yields is appended one item
                // at a time, so the core collection receives those GroupByCount items in the same
                // order and count as they are enumerated.
                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByMachine.ConvertToCoreModel())
                {
                    coreModel.CountByMachine.Add(item);
                }
            }

            // Tenant counts follow the same null-versus-empty rule as machine counts; each of the
            // six collection blocks is independent of the others, so their order here has no
            // effect on the result.
            if (this.CountByTenant != null)
            {
                coreModel.CountByTenant = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByTenant.ConvertToCoreModel())
                {
                    coreModel.CountByTenant.Add(item);
                }
            }

            // A core collection for deployments is allocated only when the SDK side holds one, so
            // leaving CountByDeployment null before converting is what keeps the core value unset.
            if (this.CountByDeployment != null)
            {
                coreModel.CountByDeployment = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByDeployment.ConvertToCoreModel())
                {
                    coreModel.CountByDeployment.Add(item);
                }
            }

            if (this.CountByType != null)
            {
                coreModel.CountByType = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByType.ConvertToCoreModel())
                {
                    coreModel.CountByType.Add(item);
                }
            }

            if (this.CountByEnvironment != null)
            {
                coreModel.CountByEnvironment = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByEnvironment.ConvertToCoreModel())
                {
                    coreModel.CountByEnvironment.Add(item);
                }
            }

            // Status counts are the last of the six collections; a further grouping would need a
            // matching block here and in ConvertFromCoreModel, plus a DataMember with an unused
            // Order value.
            if (this.CountByStatus != null)
            {
                coreModel.CountByStatus = new DalsaTix.Core.Model.Tenants.GroupByCountCollection();

                foreach (DalsaTix.Core.Model.Tenants.GroupByCount item in this.CountByStatus.ConvertToCoreModel())
                {
                    coreModel.CountByStatus.Add(item);
                }
            }


            // The nine TimePeriod members are converted by their own ConvertToCoreModel and
            // assigned directly, with no new container as the collections need; each is copied
            // only when set, so a null duration stays unassigned on the core side.
            if (this.MaxTimeSpent != null)
            { 
                coreModel.MaxTimeSpent = this.MaxTimeSpent.ConvertToCoreModel();
            }

            if (this.MinTimeSpent != null)
            {
                coreModel.MinTimeSpent = this.MinTimeSpent.ConvertToCoreModel();
            }

            if (this.AverageTimeSpent != null)
            {
                coreModel.AverageTimeSpent = this.AverageTimeSpent.ConvertToCoreModel();
            }

            // Lock-time statistics are handled like the spent-time ones; Min, Max and Average are
            // copied as given and are not compared with one another here, so a Min larger than its
            // Max passes through unchanged.
            if (this.MaxTimeLocked != null)
            {
                coreModel.MaxTimeLocked = this.MaxTimeLocked.ConvertToCoreModel();
            }

            if (this.MinTimeLocked != null)
            {
                coreModel.MinTimeLocked = this.MinTimeLocked.ConvertToCoreModel();
            }

            if (this.AverageTimeLocked != null)
            {
                coreModel.AverageTimeLocked = this.AverageTimeLocked.ConvertToCoreModel();
            }

            // Pending-time statistics use the same null check; these three complete the nine
            // durations mapped in both directions.
            if (this.MaxTimePending != null)
            {
                coreModel.MaxTimePending = this.MaxTimePending.ConvertToCoreModel();
            }

            if (this.MinTimePending != null)
            {
                coreModel.MinTimePending = this.MinTimePending.ConvertToCoreModel();
            }

            if (this.AverageTimePending != null)
            {
                coreModel.AverageTimePending = this.AverageTimePending.ConvertToCoreModel();
            }

            // The returned object holds only the members that were non-null on this instance, and
            // this instance is not changed by the conversion.
            return coreModel;
        }

        /// <summary>
        /// Converts the Core Model to the SDK Model.
        /// </summary>
        /// <param name="coreModelObject">The Core Model.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.Tenants.TenantActivityStatsDetails coreModelObject)
        {
            // coreModelObject is passed to ArgumentValidator.ValidateForNotNull before any of its
            // members are read, and every member access below comes after that check.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A member that is null on the core side leaves the matching property of this instance
            // as it was, so converting into an instance that already holds data keeps its earlier
            // value for that member instead of clearing it.
            if (coreModelObject.CountByDeployment != null)
            {
                // A new SDK collection is created each time instead of filling the existing one,
                // so entries already held in CountByDeployment are replaced, not merged with the
                // core entries.
                this.CountByDeployment = new GroupByCountCollection();
                // The filling is delegated to the collection's ConvertFromCoreModel, which needs
                // the collection to exist first; that is why it is created just before.
                this.CountByDeployment.ConvertFromCoreModel(coreModelObject.CountByDeployment);
            }

            if (coreModelObject.CountByEnvironment != null)
            {
                this.CountByEnvironment = new GroupByCountCollection();
                this.CountByEnvironment.ConvertFromCoreModel(coreModelObject.CountByEnvironment);
            }

            // The collections are read here in a different order from their declaration
            // (deployment, environment, machine, type, tenant, status); since no block depends on
            // another, that order does not change the outcome.
            if (coreModelObject.CountByMachine != null)
            {
                this.CountByMachine = new GroupByCountCollection();
                this.CountByMachine.ConvertFromCoreModel(coreModelObject.CountByMachine);
            }

            if (coreModelObject.CountByType != null)
            {
                this.CountByType = new GroupByCountCollection();
                this.CountByType.ConvertFromCoreModel(coreModelObject.CountByType);
            }

            if (coreModelObject.CountByTenant != null)
            {
                this.CountByTenant = new GroupByCountCollection();
                this.CountByTenant.ConvertFromCoreModel(coreModelObject.CountByTenant);
            }

            if (coreModelObject.CountByStatus != null)
            {
                this.CountByStatus = new GroupByCountCollection();
                this.CountByStatus.ConvertFromCoreModel(coreModelObject.CountByStatus);
            }

            // Each TimePeriod is rebuilt as a new SDK instance and filled in place, the reverse of
            // the direct assignment used in ConvertToCoreModel.
            if (coreModelObject.MaxTimeSpent != null)
            {
                this.MaxTimeSpent = new TimePeriod();
                this.MaxTimeSpent.ConvertFromCoreModel(coreModelObject.MaxTimeSpent);
            }

            if (coreModelObject.MinTimeSpent != null)
            {
                this.MinTimeSpent = new TimePeriod();
                this.MinTimeSpent.ConvertFromCoreModel(coreModelObject.MinTimeSpent);
            }

            if (coreModelObject.AverageTimeSpent != null)
            {
                this.AverageTimeSpent = new TimePeriod();
                this.AverageTimeSpent.ConvertFromCoreModel(coreModelObject.AverageTimeSpent);
            }


            // Lock-time durations follow the same pattern: null on the core side leaves this
            // property untouched.
            if (coreModelObject.MaxTimeLocked != null)
            {
                this.MaxTimeLocked = new TimePeriod();
                this.MaxTimeLocked.ConvertFromCoreModel(coreModelObject.MaxTimeLocked);
            }

            if (coreModelObject.MinTimeLocked != null)
            {
                this.MinTimeLocked = new TimePeriod();
                this.MinTimeLocked.ConvertFromCoreModel(coreModelObject.MinTimeLocked);
            }

            if (coreModelObject.AverageTimeLocked != null)
            {
                this.AverageTimeLocked = new TimePeriod();
                this.AverageTimeLocked.ConvertFromCoreModel(coreModelObject.AverageTimeLocked);
            }

            if (coreModelObject.MaxTimePending != null)
            {
                this.MaxTimePending = new TimePeriod();
                this.MaxTimePending.ConvertFromCoreModel(coreModelObject.MaxTimePending);
            }

            if (coreModelObject.MinTimePending != null)
            {
                this.MinTimePending = new TimePeriod();
                this.MinTimePending.ConvertFromCoreModel(coreModelObject.MinTimePending);
            }

            // Average pending time is the last member filled; ExtensionData is not set by this
            // method.
            if (coreModelObject.AverageTimePending != null)
            {
                this.AverageTimePending = new TimePeriod();
                this.AverageTimePending.ConvertFromCoreModel(coreModelObject.AverageTimePending);
            }
        }
    }
}
