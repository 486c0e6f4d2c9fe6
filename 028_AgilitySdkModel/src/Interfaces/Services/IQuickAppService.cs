using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Email;
using Agility.Sdk.Model.CaptureSolutions.Classification;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.QuickClassification;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IQuickAppService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IQuickAppService
    {
        /// <summary>
        /// Loads a quick App
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="identity">The identity of the app to be loaded</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickApp GetQuickApp(string sessionId, QuickAppIdentity identity);

        /// <summary>
        /// Gets a quickApps summary matching the kind from repository
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="quickAppFilter">List of filters to be applied while loading the apps</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSummaryCollection GetQuickApps(string sessionId, QuickAppFilter quickAppFilter);

        /// <summary>
        /// Saves a quick app to repository
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="quickApp">The app to be saved</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSummary SaveQuickApp(string sessionId, QuickApp quickApp);

        /// <summary>
        /// Publishes a quickApp to repository
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="quickAppIdentity">The identity of quick app to be published</param>
        /// <param name="quickApp">The target app to where app definition needs to be published.This is required to resolve any concurrency conflicts</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSummary PublishQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, QuickApp quickApp);

        /// <summary>
        /// Deletes a quick app
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="quickAppIdentity">The identity of the quick app to be deleted</param>
        /// <param name="deleteAllVersions">Flag to determine if all versions are to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteQuickApp(string sessionId, QuickAppIdentity quickAppIdentity, bool deleteAllVersions);

        /// <summary>
        /// Locks a quick app for editing
        /// </summary>
        /// <param name="sessionId">The Session ID</param>
        /// <param name="quickAppIdentity">The identity of quick app to be locked</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Unlocks an app post editing
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="quickAppIdentity">The identity of quick app to be unlocked</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Validates a quickApp name 
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="quickAppName">The app name to be validated</param>
        /// <param name="quickAppId">The app Id to be validated</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateQuickAppName(string sessionId, string quickAppName, string quickAppId);

        /// <summary>
        /// Gets quick app assocations
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="identity">The quick app identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppAssociations GetQuickAppAssociations(string sessionId, QuickAppIdentity identity);       
        
        #region QuickClassification

        /// <summary>
        /// Load Quick Classification Info
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="classificationGroupIdentity">Classification Group Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickClassificationInfo GetQuickClassificationInfo(string sessionId, Capture.ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Analyze Quick Classification Training
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="quickClassificationInfo">quickClassificationInfo</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClassificationTrainingResultCollection AnalyzeQuickClassificationTraining(string sessionId, QuickClassificationInfo quickClassificationInfo);

        /// <summary>
        /// Save Quick Classification Group
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="quickClassificationInfo">quickClassificationInfo</param>
        /// <param name="status">status</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickClassificationInfo SaveQuickClassificationGroup(string sessionId, QuickClassificationInfo quickClassificationInfo, short status);

        /// <summary>
        /// Run Quick Classification Benchmark
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="quickClassificationInfo">quickClassificationInfo</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        double RunQuickClassificationBenchmark(string sessionId, QuickClassificationInfo quickClassificationInfo);

        #endregion QuickClassification

        /// <summary>
        /// Gets the exposed processes
        /// </summary>
        /// <param name="sessionId">The valid session ID</param>
        /// <param name="exposedProcessesFilter">The exposed processes filter criteria</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AllowedProcessCollection GetExposedProcesses(string sessionId, ExposedProcessesFilter exposedProcessesFilter);

        /// <summary>
        /// Searches the items
        /// </summary>
        /// <param name="sessionId">The valid session ID</param>
        /// <param name="searchItemFilter">The search item filter criteria</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppSearchItemResultCollection SearchItems(string sessionId, QuickAppSearchItemsFilter searchItemFilter);
        
        /// <summary>
        /// Forcibly unlock the quick app
        /// </summary>
        /// <param name="sessionId">The valid session ID</param>
        /// <param name="quickAppIdentity">The identity of the quick app that needs to be forcibly unlocked</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockQuickApp(string sessionId, QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Gets a Business Rule
        /// </summary>
        /// <param name="sessionId">The valid session ID</param>
        /// <param name="businessRuleIdentity">The qualified identity of the business rule to be retrieved</param>
        /// <returns>Returns BusinessRule</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the email server setting.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EmailServerSettings GetEmailServerSettings(string sessionId);
    }
}
