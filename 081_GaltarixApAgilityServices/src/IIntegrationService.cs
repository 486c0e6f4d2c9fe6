/*
 * Declares the integration operations exposed over WCF web HTTP with XML requests and replies.
 * They cover invoice import, ERP import, validation, export, notification mail, form actions and
 * field configuration. Every operation except UpdateFieldsConfig is marked GET with the wrapped
 * request body style. Most take the session ID first, but ImportFromErp takes it second and
 * ConcatenateLineIds takes none.
 */
namespace Galtarix.ApAgility.Services
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using Galtarix.ApAgility.Workflow;

    [ServiceContract]
    public interface IIntegrationService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int ImportIpaInvoice(string sessionId, string documentId, string dateFormat, string activeFields);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void ImportFromErp(string jobId, string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string GenerateFormVariant(string sessionId, int orgId, string formName);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string ValidateInvoice(string sessionId, int invoiceId);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string ExportInvoice(string sessionId, int invoiceId);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string GetActivityUrl(string sessionId, int invoiceId, string operation);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        MailSubjectAndBody GetNotificationMailSubjectAndBody(string sessionId, int invoiceId);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        UpdateJobPriorityResult UpdateJobPrioriryFromForm(string sessionId, string jobId);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        ActivityDetails GetActivityDetailsFromForm(string sessionId, string jobId, int activityType);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        bool IsJobActivityTaken(string sessionId, string jobId, int activityType);

        /// <summary>
        /// Takes no session ID. The implementation builds its form processor with a null session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string ConcatenateLineIds(string[] lineIds);

        /// <summary>
        /// Sets no Method, so WebInvoke's default of POST applies, and the FieldsConfig arrays
        /// travel in the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int UpdateFieldsConfig(string sessionId, int organizationId, FieldsConfig fields);
    }

    /// <summary>
    /// Carries per-field settings as three parallel arrays, where index i of each array describes
    /// the same field. IntegrationService.UpdateFieldsConfig writes nothing unless all three arrays
    /// have equal length.
    /// </summary>
    public class FieldsConfig
    {
        public string[] FieldNames { get; set; }
        
        /// <summary>
        /// The recognised values are "Visible" and "Mandatory". The service treats any other
        /// non-empty value as hidden and not mandatory.
        /// </summary>
        public string[] FieldStatus { get; set; }
        
        /// <summary>
        /// Captions longer than 100 characters are cut to their first 100 when stored.
        /// </summary>
        public string[] Captions { get; set; }            
    }
}
