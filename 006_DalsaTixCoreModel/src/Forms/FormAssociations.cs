/*
 * Data-contract grouping of a form's associated queries, session variables, processes, integration
 * sites and data models. Each is a settable collection with no default value, so any of them may
 * be null after construction or after deserialization that lacks the element.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;

    [DataContract]
    public class FormAssociations
    {
        [DataMember]
        public QueryAssociationCollection AssociatedQueries { get; set; }

        [DataMember]
        public Variables.SessionVariableAssociationCollection AssociatedGlobalVariables { get; set; }

        [DataMember]
        public Processes.ProcessIdentityCollection AssociatedProcesses { get; set; }

        [DataMember]
        public Integration.IntegrationSiteIdentityCollection AssociatedIntegrations { get; set; }

        [DataMember]
        public Server.DataModelAssociationCollection AssociatedDataModels { get; set; }
    }
}
