using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.ApAgility.Workflow;

namespace Galtarix.ApAgility.Services
{
    /// <summary>
    /// WCF service contract; every member below must carry OperationContract to be exposed, and
    /// changing a name or parameter list breaks existing clients generated from this contract.
    /// </summary>
    [ServiceContract]
    public interface IIntegrationService
    {
        [OperationContract]
        int ImportIpaInvoice(string sessionId, string documentId, string dateFormat, string activeFields);

        [OperationContract]
        void ImportFromErp(string jobId, string sessionId);

        [OperationContract]
        string ValidateInvoice(string sessionId, int invoiceId);

        [OperationContract]
        string ExportInvoice(string sessionId, int invoiceId);

        [OperationContract]
        string GetActivityUrl(string sessionId, int invoiceId, string operation);

        [OperationContract]
        MailSubjectAndBody GetNotificationMailSubjectAndBody(string sessionId, int invoiceId);

        /// <summary>
        /// The misspelt operation name is part of the wire contract; renaming it changes the action
        /// clients call.
        /// </summary>
        [OperationContract]
        UpdateJobPriorityResult UpdateJobPrioriryFromForm(string sessionId, string jobId);
        
        [OperationContract]
        ActivityDetails GetActivityDetailsFromForm(string sessionId, string jobId, int activityType);

        [OperationContract]
        bool IsJobActivityTaken(string sessionId, string jobId, int activityType);

        [OperationContract]
        string GenerateFormVariant(string sessionId, int orgId, string formName);

        /// <summary>
        /// Takes no session id, unlike the other operations, so callers need no session to use it.
        /// </summary>
        [OperationContract]
        string ConcatenateLineIds(string[] lineIds);

        [OperationContract]
        int UpdateFieldsConfig(string sessionId, int organizationId, FieldsConfig fields);
    }
}
