/*
 * Links a query identity to a form, with free-text association info and the target device form
 * factor the link applies to.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Queries;

    using DalsaTix.Common;

    [DataContract]
    public class QueryAssociation
    {
        [DataMember]
        public QueryIdentity QueryIdentity { get; set; }

        [DataMember]
        public string AssociationInfo { get; set; }

        [DataMember]
        public FormTargetDevice FormFactor { get; set; }
    }
}
