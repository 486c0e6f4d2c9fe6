/*
 * Carries a tenant identity, an environment identity and a list of trace source names across the
 * SDK data contract, and converts them to and from the core model. ConvertToCoreModel builds a
 * fresh core object and converts each nested part only when it is set. ConvertFromCoreModel fills
 * this instance in place, part by part.
 */
namespace Agility.Sdk.Model.Logging
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Logging.TenantTraceLogging"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TenantTraceLogging", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantTraceLogging : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Logging.TenantTraceLogging>
    {
        /// <summary>
        /// Gets or sets the tenant identity.
        /// </summary>
        [DataMember(Name = "TenantIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Tenants.TenantIdentity TenantIdentity { get; set; }

        /// <summary>
        /// Gets or sets the environment identity.
        /// </summary>
        [DataMember(Name = "EnvironmentIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Tenants.EnvironmentIdentity EnvironmentIdentity { get; set; }

        /// <summary>
        /// Gets or sets the trace sources logged.
        /// </summary>
        [DataMember(Name = "Sources", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection Sources { get; set; }

        /// <summary>
        /// Lets the data contract serializer keep members it does not recognise, so they survive a
        /// read and write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Logging.TenantTraceLogging ConvertToCoreModel()
        {
            // A new core object is made on each call, so any part skipped below keeps the value
            // the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Logging.TenantTraceLogging();
            if (this.TenantIdentity != null)
            {
                coreModelObject.TenantIdentity = this.TenantIdentity.ConvertToCoreModel();
            }
            if (this.EnvironmentIdentity != null)
            {
                coreModelObject.EnvironmentIdentity = this.EnvironmentIdentity.ConvertToCoreModel();
            }
            // A null Sources is skipped rather than converted, so the core object gets no source
            // list at all, not an empty one.
            if (this.Sources != null)
            {
                coreModelObject.Sources = this.Sources.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Logging.TenantTraceLogging coreModelObject)
        {
            // The argument is checked before any member of this instance is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core part is null, the matching property keeps its current value and is not
            // reset to null.
            if (coreModelObject.TenantIdentity != null)
            {
                this.TenantIdentity = new Agility.Sdk.Model.Tenants.TenantIdentity();
                this.TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            }
            if (coreModelObject.EnvironmentIdentity != null)
            {
                this.EnvironmentIdentity = new Agility.Sdk.Model.Tenants.EnvironmentIdentity();
                this.EnvironmentIdentity.ConvertFromCoreModel(coreModelObject.EnvironmentIdentity);
            }
            if (coreModelObject.Sources != null)
            {
                // A new collection is built and filled with AddRange, so later changes to the core
                // list do not show up here.
                this.Sources = new Agility.Sdk.Model.Server.StringCollection();
                this.Sources.AddRange(coreModelObject.Sources);
            }
        }
    }
}
