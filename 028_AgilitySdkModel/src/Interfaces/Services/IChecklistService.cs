namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;
    using Agility.Sdk.Model.Checklists;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// WCF service for managing the checklists.
    /// </summary>    
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IChecklistService
    {
        /// <summary>
        /// Returns al checklist instances matching the filter
        /// </summary>
        /// <param name="sessionId">The sessionId.</param>
        /// <param name="checklistItemFilter">The checklist item filter.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistItemCollection GetChecklistItems(string sessionId, ChecklistItemFilter checklistItemFilter);

        /// <summary>
        /// Returns the details of the checklist instance
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="checklistIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistItem GetChecklistItem(string sessionId, ChecklistItemIdentity checklistIdentity);

        /// <summary>
        /// Gets the checklist templates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateFilter">The checklist template filter.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplateCollection GetChecklistTemplates(string sessionId, ChecklistTemplateFilter checklistTemplateFilter);

        /// <summary>
        /// Gets the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateIdentity">The checklist template identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplate GetChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Copies the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateIdentity">The checklist template identity to be copied.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ChecklistTemplateIdentity CopyChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Gets all checklist variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetAllChecklistVariables(string sessionId);

        /// <summary>
        /// The client checklist item uses this operation to add the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItemCollection">The checklist item collection to be added.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistItems(string sessionId, ChecklistItemCollection checklistItemCollection);

        /// <summary>
        /// The client checklist item uses this operation to add the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateCollection"> checklist template collection to be added.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistTemplates(string sessionId, ChecklistTemplateCollection checklistTemplateCollection);

        /// <summary>
        /// Adds the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist item.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistItem(string sessionId, ChecklistItem checklistItem);

        /// <summary>
        /// Adds the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate);

        /// <summary>
        /// Updates the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        /// <param name="overwrite"> True if the checklist template needs to be overwritten.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate, bool overwrite);
        
        /// <summary>
        /// Updates the existing checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">  item which is to be updated.</param>
        /// <param name="overwrite">True if checklistItem needs to be overwritten.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistItem(string sessionId, ChecklistItem checklistItem, bool overwrite);
        
        /// <summary>
        /// Deletes the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist item.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteChecklistItem(string sessionId, ChecklistItemIdentity checklistItem);

        /// <summary>
        /// Deletes the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist template identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistItem);

        /// <summary>
        ///  returns true if checklist template is used in design time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsChecklistTemplateInUse(string sessionId, ChecklistTemplateIdentity checklistTemplate);     

        /// <summary>
        /// The client checklist item uses this operation to review the checklist variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="checklistVariables">The checklist variables.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReviewChecklistVariables(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables);
    }
}
