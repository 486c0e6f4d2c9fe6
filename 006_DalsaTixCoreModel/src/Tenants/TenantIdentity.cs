using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// Class represents identity for <see cref="Tenant"/>
    /// </summary>
    [DataContract(
        Name = "TenantIdentity",
        Namespace = StringConstants.SchemaNamespace)]
    public class TenantIdentity
    {
        /// <summary>
        /// Gets or sets <see cref="Tenant"/> id
        /// </summary>
        [DataMember(Name = StringConstants.Id, EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Tenant"/> Code
        /// </summary>
        [DataMember(Name = StringConstants.Code, IsRequired = true, EmitDefaultValue = false)]
        public string Code { get; set; }
    }
}
