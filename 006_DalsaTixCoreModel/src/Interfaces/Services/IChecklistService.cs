using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.ErrorHandling;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Web service interface for checklist services.
    /// </summary>
    [ServiceContract]
    public interface IChecklistService
    {
        /// <summary>
        /// Fetches all checklist items for the specified filter.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItemFilter">The checklist item filter used to filter the data being returned by the query.</param>
        /// <returns>A summary list of available checklist items.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get checklist items, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistItemCollection GetChecklistItems(string sessionId, ChecklistItemFilter checklistItemFilter);

        /// <summary>
        /// Fetches the details for the specificed checklist item.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistIdentity">The checklist item identity used to identify the checklist item to be retrieved.</param>
        /// <returns>The checklist item for the specified checklist item identity parameter.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get the checklist item, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistItem GetChecklistItem(string sessionId, ChecklistItemIdentity checklistIdentity);

        /// <summary>
        /// Fetches all checklist templates for the specified filter.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplateFilter">The checklist template filter used to filter the data being returned by the query.</param>
        /// <returns>A summary list of available checklist templates.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get checklist templates, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplateCollection GetChecklistTemplates(string sessionId, ChecklistTemplateFilter checklistTemplateFilter);

        /// <summary>
        /// Fetches a detailed checklist template information for the specified checklist template identity.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplateIdentity">The identity of a checklist template.</param>
        /// <returns>The checklist template for the specified checklist template identity.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get the checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplate GetChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Copies an existing checklist template.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplateIdentity">The identity of a checklist template.</param>
        /// <returns>The identity of the copied checklist template.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to copy the checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplateIdentity CopyChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        ///  Gets all checklist variables
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <returns>The list of checklist variables</returns>
        /// <remarks>
        /// If an exception occurs while attempting to get checklist variables, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetAllChecklistVariables(string sessionId);

        /// <summary>
        /// Creates checklist items at the project level.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItemCollection">The checklist item collection.</param>
        /// <remarks>
        /// If an exception occurs while attempting to add checklist items, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistItems(string sessionId, ChecklistItemCollection checklistItemCollection);

        /// <summary>
        /// Creates checklist templates at the project level.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplateCollection">The checklist template collection.</param>
        /// <remarks>
        /// If an exception occurs while attempting to add checklist templates, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistTemplates(string sessionId, ChecklistTemplateCollection checklistTemplateCollection);

        /// <summary>
        /// Creates a checklist item at the project level.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItem">The checklist item to be added.</param>
        /// <remarks>
        /// If an exception occurs while attempting to add the checklist item, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistItem(string sessionId, ChecklistItem checklistItem);

        /// <summary>
        /// Creates a checklist template at the project level.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplate">The checklist template to be added.</param>
        /// <remarks>
        /// If an exception occurs while attempting to add the checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate);

        /// <summary>
        /// Updates a project checklist template.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplate">The checklist template to be updated.</param>
        /// <param name="overwrite">True if server contents can be overwritten, false if server contents cannot be overwritten</param>
        /// <remarks>
        /// If an exception occurs while attempting to update the checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate, bool overwrite);

        /// <summary>
        /// Updates a project checklist item.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItem">The checklist item to be updated</param>
        /// <param name="overwrite">True if server contents can be overwritten, false if server contents cannot be overwritten</param>
        /// <remarks>
        /// If an exception occurs while attempting to update the checklist item, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistItem(string sessionId, ChecklistItem checklistItem, bool overwrite);

        /// <summary>
        /// Deletes a project checklist item.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItem">The checklist item identity of the checklist item to be deleted.</param>
        /// <remarks>
        /// If an exception occurs while attempting to delete checklist item, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteChecklistItem(string sessionId, ChecklistItemIdentity checklistItem);

        /// <summary>
        /// Deletes a project checklist template.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistItem">The checklist identity of the checklist to be deleted.</param>
        /// <remarks>
        /// If an exception occurs while attempting to delete checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistItem);
        
        /// <summary>
        ///  Update list of checklist variables
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistVariables">The list of checklist variable Checklist.</param>
        /// <remarks>
        /// If an exception occurs while attempting to Update list of checklist variables, a fault will occur.
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistVariables(string sessionId, VariableSummaryCollection checklistVariables);

        /// <summary>
        /// Checks if a checklist template is in use (association with other checklist templates).
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplate">The checklist identity of the checklist to be verified.</param>
        /// <remarks>
        /// If an exception occurs while attempting to check the checklist template, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsChecklistTemplateInUse(string sessionId, ChecklistTemplateIdentity checklistTemplate);

        /// <summary>
        /// Performs various checks before the checklist item or templates are to be upgraded, e.g. removes all empty/whitespace values and fixes version number
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeChecklists(string sessionId);

        /// <summary>
        /// Performs a review of the variable objects of type checklist variables.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="jobIdentity">The job identity used to specify the job against which the checklist variables are reviewed.</param>
        /// <param name="checklistVariables">The collection of variable identity of checklist variable objects.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReviewChecklistVariables(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables);

        /// <summary>
        /// Fetches ChecklistItem identity for the provided Checklist Item identity.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistIdentity">The unique checklist identity.</param>
        /// <returns>Checklist Item identity for the provided checklist identity id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistItemIdentity GetChecklistItemIdentity(string sessionId, ChecklistItemIdentity checklistIdentity);

        /// <summary>
        /// Fetches ChecklistTemplate identity for the provided ChecklistTemplate identity.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="checklistTemplateIdentity">The unique ChecklistTemplate identity.</param>
        /// <returns>ChecklistTemplate identity for the provided checklist template identity id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplateIdentity GetChecklistTemplateIdentity(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity);
    }
}
