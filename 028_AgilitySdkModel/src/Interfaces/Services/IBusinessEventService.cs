using DalsaTix.Integration.Common.ErrorHandling; 
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.BusinessEvents;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Definitions for events, alerts and targets, plus their import and export. Each kind follows
    /// the same pattern: Add returns the new identity, Update takes an overwrite flag, Delete takes
    /// an identity, Get returns summaries through a filter or one full definition, and DoesXExists
    /// checks for one. Events and targets can also be deleted for a whole category. GetTargetValue
    /// returns object, so any type it sends must be known to the serializer, or the reply fails to
    /// serialize. Imports take an overwrite flag and report problems through ImportErrorsInfo.
    /// Targets and events export one identity at a time, while alerts export as a collection with
    /// AlertExportOptions. IsBusinessRuleInUse names BusinessRuleIdentity in full because the
    /// BusinessRules namespace is not imported here.
    /// </summary>
    [ServiceContract(Name = "IBusinessEventService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IBusinessEventService
    {
        #region Operations

        /// <summary>
        /// adds a new event definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinition"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventDefinitionIdentity AddEventDefinition(string sessionId, EventDefinition eventDefinition);

        /// <summary>
        /// updates an existing event definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinition"></param>
        /// <param name="overwrite"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateEventDefinition(string sessionId, EventDefinition eventDefinition, bool overwrite);

        /// <summary>
        /// deletes an existing event definition 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinitionIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// deletes the event definitions in a category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="categoryIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEventDefinitions(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// gets a collection of event definition summaries
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinitionFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventDefinitionSummaryCollection GetEventDefinitions(string sessionId, EventDefinitionFilter eventDefinitionFilter);

        /// <summary>
        /// gets the specifed event definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventDefinition GetEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// checks whether the supplied event definition exists
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesEventDefinitionExists(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// adds a new alert definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinition"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AlertDefinitionIdentity AddAlertDefinition(string sessionId, AlertDefinition alertDefinition);

        /// <summary>
        /// updates an existing alert definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinition"></param>
        /// <param name="overwrite"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAlertDefinition(string sessionId, AlertDefinition alertDefinition, bool overwrite);

        /// <summary>
        /// deletes an existing alert definition 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinitionIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// gets a collection of alert definition summaries
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinitionFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AlertDefinitionSummaryCollection GetAlertDefinitions(string sessionId, AlertDefinitionFilter alertDefinitionFilter);

        /// <summary>
        /// gets the specifed alert definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AlertDefinition GetAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// checks whether the supplied alert exists
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesAlertDefinitionExists(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// adds a new target definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinition"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TargetDefinitionIdentity AddTargetDefinition(string sessionId, TargetDefinition targetDefinition);

        /// <summary>
        /// updates an existing target definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinition"></param>
        /// <param name="overwrite"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTargetDefinition(string sessionId, TargetDefinition targetDefinition, bool overwrite);

        /// <summary>
        /// deletes an existing target definition 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinitionIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// deletes the target definitions in a category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="categoryIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTargetDefinitions(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// gets a collection of target definition summaries
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinitionFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TargetDefinitionSummaryCollection GetTargetDefinitions(string sessionId, TargetDefinitionFilter targetDefinitionFilter);

        /// <summary>
        /// gets the specifed target definition
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TargetDefinition GetTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// checks whether the supplied target definition exists
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinitionIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesTargetDefinitionExists(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// gets a target value
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetDefinitionIdentity"></param>
        /// <param name="userFrequency"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetTargetValue(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity, short userFrequency);

        /// <summary>
        /// gets whether the supplied business rule is being used
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="businessRuleIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsBusinessRuleInUse(string sessionId, Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// imports business alerts
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertsToImport"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportErrorsInfo ImportBusinessAlerts(string sessionId, ExportedAlertCollection alertsToImport, bool overwrite);

        /// <summary>
        /// imports business events
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventsToImport"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportErrorsInfo ImportBusinessEvents(string sessionId, ExportedEventCollection eventsToImport, bool overwrite);

        /// <summary>
        /// imports business targets
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetsToImport"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportErrorsInfo ImportBusinessTargets(string sessionId, ExportedTargetCollection targetsToImport, bool overwrite);

        /// <summary>
        /// exports a target
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="targetToExport"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedTarget ExportBusinessTarget(string sessionId, TargetDefinitionIdentity targetToExport);

        /// <summary>
        /// exports an event
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="eventToExport"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedEvent ExportBusinessEvent(string sessionId, EventDefinitionIdentity eventToExport);

        /// <summary>
        /// exports alerts
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="alertsToExport"></param>
        /// <param name="alertExportOptions"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedAlertCollection ExportBusinessAlerts(string sessionId, AlertDefinitionIdentityCollection alertsToExport,
                                                     AlertExportOptions alertExportOptions);

        #endregion
    }
}
