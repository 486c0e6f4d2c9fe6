using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Common.Validation;

using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

using CoreServices = DalsaTix.Core.Model.Interfaces.Services;


using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Model = Agility.Sdk.Model;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using DalsaTix.Core;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Sdk Service.Server. Represents the server related operations.
    /// </summary>
    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        /// <summary>
        /// This operation is used to query the topmost menu items where the specified user can access.
        /// </summary>
        /// <param name="sessionId">Session Id</param>        
        /// <returns>A Collection of NavigationControl.</returns> 
        public Model.Navigation.NavigationControlCollection GetNavigationControls(
               string sessionId)
        {
            // The result is created before the try block so the return statement can use it. On
            // any failure a fault is thrown instead, so an empty collection is never returned for
            // an error.
            Model.Navigation.NavigationControlCollection navigationControlsCollection =
                new Model.Navigation.NavigationControlCollection();

            try
            {
                // The factory lives only for this one call and is disposed at the end of the using
                // block, including when the call throws.
                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    Core.Navigation.NavigationControlCollection navigationControlsCoreCollection =
                        factory.CreateChannel().GetNavigationControls(sessionId);

                    navigationControlsCollection.ConvertFromCoreModel(navigationControlsCoreCollection);
                }
            }
            catch (Exception exc)
            {
                // Every exception, including validation failures, is turned into a service fault,
                // so callers only ever see faults. The same pattern is used in every operation of
                // this class.
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return navigationControlsCollection;
        }

        /// <summary>
        /// This operation adds new menu item to the Agility Web Client.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="navigationMenu">Menu information that will be added.</param>
        /// <returns>Identity of the new menu item.</returns>
        public Model.Navigation.NavigationMenuIdentity AddNavigationMenu(string sessionId,
                Model.Navigation.NavigationMenu navigationMenu)
        {
            Model.Navigation.NavigationMenuIdentity navigationMenuIdentity =
                new Model.Navigation.NavigationMenuIdentity();
            try
            {
                // Validation runs inside the try block, so a null argument also reaches the caller
                // as a fault.
                ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);

                using (CoreServiceChannelFactory<CoreServices.IServerService>
                    factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Navigation.NavigationMenu menuItem =
                        navigationMenu.ConvertToCoreModel();

                    // The identity returned by the core server is the only output. The SDK menu
                    // passed in is not updated with it.
                    Core.Navigation.NavigationMenuIdentity menuIdentity =
                        service.AddNavigationMenu(sessionId, menuItem);

                    navigationMenuIdentity.ConvertFromCoreModel(menuIdentity);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return navigationMenuIdentity;
        }

        /// <summary>
        /// This operation updates the content of the existing menu item on the Agility Web Client.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="navigationMenu">Menu information that will be added.</param>
        /// <param name="newNavigationMenuId">The new NavigationMenu Id</param>
        public void UpdateNavigationMenu(string sessionId, Model.Navigation.NavigationMenu navigationMenu,
            string newNavigationMenuId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);

                using (CoreServiceChannelFactory<CoreServices.IServerService>
                    factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service =
                    factory.CreateChannel();
                    //Convert from SDK model to Core Model
                    Core.Navigation.NavigationMenu menuItem =
                        navigationMenu.ConvertToCoreModel();
                    // newNavigationMenuId is passed through without any checks. The core server
                    // decides what a null or empty id means.
                    service.UpdateNavigationMenu(sessionId, menuItem, newNavigationMenuId);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation deletes an existing navigation menu section and all items it's hold.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="navigationMenuIdentity">The navigation control identity.</param>
        /// <param name="categoryIdentity">The category identity to reset the ui cache.</param>
        public void DeleteNavigationMenu(string sessionId,
                Model.Navigation.NavigationMenuIdentity navigationMenuIdentity,
                Model.Categories.CategoryIdentity categoryIdentity)
        {
            try
            {
                // Both identities are required. The category identity is passed along so the core
                // server can reset the matching UI cache.
                ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
                ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Navigation.NavigationMenuIdentity navIdentity =
                        navigationMenuIdentity.ConvertToCoreModel();

                    Core.Categories.CategoryIdentity catIdentity =
                        categoryIdentity.ConvertToCoreModel();

                    // The core server also removes every item under this menu section.
                    service.DeleteNavigationMenu(sessionId, navIdentity, catIdentity);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to get menu items as NavigationMenuIdentity from database, based on filter.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="navigationMenuFilter">Filter</param>
        /// <returns>A Collection Navigation menu identity.</returns> 
        public Model.Navigation.NavigationMenuIdentityCollection GetNavigationMenus(string sessionId,
                Model.Forms.NavigationMenuFilter navigationMenuFilter)
        {

            Model.Navigation.NavigationMenuIdentityCollection menuItemsCollection =
                new Model.Navigation.NavigationMenuIdentityCollection();

            try
            {
                // A null filter is rejected here, while GetSessionVariables accepts a null filter.
                ArgumentValidator.ValidateForNotNull("navigationMenuFilter", navigationMenuFilter);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    DalsaTix.Core.Model.Navigation.NavigationMenuFilter navigationMenuCoreFilter =
                        null;

                    // After the ValidateForNotNull call above, the filter is never null, so this
                    // branch always converts it.
                    if (!(navigationMenuFilter is null))
                    {
                        navigationMenuCoreFilter = navigationMenuFilter.ConvertToCoreModel();
                    }

                    Core.Navigation.NavigationMenuIdentityCollection menuItemCoreCollection =
                        service.GetNavigationMenus(sessionId, navigationMenuCoreFilter);

                    menuItemsCollection.ConvertFromCoreModel(menuItemCoreCollection);

                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return menuItemsCollection;
        }

        /// <summary>
        /// This operation is used to get menu item definition from specified menu item identity.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="navigationMenuIdentity">Menu item identity.</param>
        /// <returns>Navigation Menu.</returns> 
        public Model.Navigation.NavigationMenu GetNavigationMenu(string sessionId,
                Model.Navigation.NavigationMenuIdentity navigationMenuIdentity)
        {
            Model.Navigation.NavigationMenu navigationMenu =
                new Model.Navigation.NavigationMenu();
            try
            {
                ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
                // The identity must carry a non-empty Id. A bare identity object with no Id is
                // rejected before any call is made.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(
                    "navigationMenuId", navigationMenuIdentity.Id);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Navigation.NavigationMenuIdentity menuItemIdentity =
                        navigationMenuIdentity.ConvertToCoreModel();

                    //If we are here from the Get Menu Repository Item - We need to retrieve the Non Resolved ID and Name rather than the resolved ones.
                    Core.Navigation.NavigationMenu menuItem =
                        service.GetNavigationMenu(sessionId, menuItemIdentity, false);

                    navigationMenu.ConvertFromCoreModel(menuItem);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return navigationMenu;
        }

        /// <summary>
        /// This operation is used to get session variables.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="sessionVariableFilter">Session Variable Filter</param>
        /// <returns>A Collection of SessionVariable.</returns> 
        public Model.Variables.SessionVariableCollection GetSessionVariables(string sessionId,
                Model.Variables.SessionVariableFilter sessionVariableFilter)
        {
            Model.Variables.SessionVariableCollection sessionVariables =
                      new Model.Variables.SessionVariableCollection();

            Core.Variables.SessionVariableCollection coreSessionVariables = null;
            Core.Variables.SessionVariableFilter coreSessionVariableFilter = null;

            try
            {
                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    // A null filter is allowed here. It reaches the core service as null, and the
                    // core service decides what an unfiltered query returns.
                    if (!(sessionVariableFilter is null))
                    {
                        coreSessionVariableFilter = sessionVariableFilter.ConvertToCoreModel();
                    }

                    coreSessionVariables = service.GetSessionVariables(sessionId,
                                                             coreSessionVariableFilter);

                    // Masking has to come after ConvertFromCoreModel, because it changes the SDK
                    // items. The core collection is never touched.
                    sessionVariables.ConvertFromCoreModel(coreSessionVariables);

                    //If we are here from the SessionVariable Repository module - We need to
                    //mask the passwords.

                    foreach(Model.Variables.SessionVariable item in sessionVariables)
                    {
                        // Only items flagged IsSecure are masked. All other values pass through
                        // exactly as the core server returned them.
                        if (item.IsSecure)
                        {
                            // Values of secure variables are replaced with a fixed run of
                            // asterisks after conversion, so the real value never leaves this
                            // service through this call. The mask's length is fixed and tells the
                            // caller nothing about the length of the real value.
                            item.Value = "***************";
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return sessionVariables;

        }

        /// <summary>
        /// This operation is used to add session variable into server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="sessionVariable">Session Variable.</param>
        public void AddSessionVariable(string sessionId,
                Model.Variables.SessionVariable sessionVariable)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("sessionVariable", sessionVariable);
                // Only the id inside Identity is checked for emptiness. The error names the
                // argument "sessionVariable", not the id field.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(
                                                      "sessionVariable",
                                                      sessionVariable.Identity.Id);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Variables.SessionVariable coreSessionVariable =
                        sessionVariable.ConvertToCoreModel();

                    // The false passed here, and in UpdateSessionVariable, is a fixed core-service
                    // flag. Callers of this facade cannot set it.
                    service.AddSessionVariable(sessionId, coreSessionVariable, false);

                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to update existing session variable into server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="sessionVariable">Session Variable.</param>
        public void UpdateSessionVariable(string sessionId,
                Model.Variables.SessionVariable sessionVariable)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("sessionVariable", sessionVariable);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(
                                                       "sessionVariable",
                                                       sessionVariable.Identity.Id);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Variables.SessionVariable coreSessionVariable =
                        sessionVariable.ConvertToCoreModel();

                    service.UpdateSessionVariable(sessionId, coreSessionVariable, false);

                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to Delete session variable into server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="sessionVariableIdentity">Session Variable Identity</param>
        public void DeleteSessionVariable(string sessionId,
                Model.Variables.SessionVariableIdentity sessionVariableIdentity)
        {

            try
            {
                ArgumentValidator.ValidateForNotNull("sessionVariableIdentity", sessionVariableIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty(
                                           "sessionVariableId",
                                           sessionVariableIdentity.Id);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Variables.SessionVariableIdentity coreSessionVariableIdentity =
                        sessionVariableIdentity.ConvertToCoreModel();

                    service.DeleteSessionVariable(sessionId, coreSessionVariableIdentity);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to update the federated authentication setting.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="useFederatedAuthentication">True if want to use authentication from Directory server</param>
        public void UpdateFederatedAuthenticationSetting(string sessionId, bool useFederatedAuthentication)
        {
            try
            {
                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();
                    // This is a single server-wide flag. No arguments are validated before the
                    // call.
                    service.UpdateFederatedAuthenticationSetting(sessionId, useFederatedAuthentication);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to update server skill levels
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="skillLevelCollection">Server Skill Levels</param>
        /// <param name="overwrite">Flag to determine whether skill levels should be added to existing levels (false) or replace 
        /// the existing server skill levels (true)</param>
        public void UpdateSkillLevels(string sessionId, Model.Server.SkillLevelCollection skillLevelCollection, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("SkillLevelCollection", skillLevelCollection);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    // The core collection is created empty here, and ConvertCollectionToCoreModel
                    // fills it in place rather than returning a new one.
                    Core.Server.SkillLevelCollection coreSkillLevels = new Core.Server.SkillLevelCollection();
                    skillLevelCollection.ConvertCollectionToCoreModel(coreSkillLevels);
                    // If overwrite is true, the core server replaces the existing skill levels. If
                    // it is false, these levels are added to the existing ones.
                    service.UpdateSkillLevels(sessionId, coreSkillLevels, overwrite);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to delete an extension's entity
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="entityDefinitionIdentity">Entity Definition Identity</param>
        public void DeleteResourceExtensionEntity(string sessionId, Model.Entities.EntityDefinitionIdentity entityDefinitionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
                // Only EntityDefinitionId is required. Any other identity fields go through as
                // ConvertToCoreModel maps them.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("entityDefinitionIdentityId", entityDefinitionIdentity.EntityDefinitionId);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();
                    Core.Entities.SPPEntityDefinitionIdentity coreEntityDefnIdentity = entityDefinitionIdentity.ConvertToCoreModel();

                    service.DeleteResourceExtensionEntity(sessionId, coreEntityDefnIdentity);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to get regular expressions.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <returns>A Collection of regular expressions.</returns> 
        public Model.Server.RegularExpressionCollection GetRegularExpressions(string sessionId)
        {
            Model.Server.RegularExpressionCollection regularExpressions =
                      new Model.Server.RegularExpressionCollection();

            try
            {
                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The channel is created and used inline, and the factory is disposed when the
                    // using block ends.
                    Core.Server.RegularExpressionCollection coreRegularExpressions =
                        factory.CreateChannel().GetRegularExpressions(sessionId);

                    regularExpressions.ConvertFromCoreModel(coreRegularExpressions);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return regularExpressions;
        }

        /// <summary>
        /// This operation is used to get regular expressions.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <returns>A Collection of regular expressions.</returns> 
        public Model.Server.RegularExpression2Collection GetRegularExpressions2(string sessionId)
        {
            Model.Server.RegularExpression2Collection regularExpressions =
                      new Model.Server.RegularExpression2Collection();

            try
            {
                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    // Uses the same core call as GetRegularExpressions. Only the SDK collection
                    // type it is converted into is different.
                    Core.Server.RegularExpressionCollection coreRegularExpressions =
                        service.GetRegularExpressions(sessionId);

                    regularExpressions.ConvertFromCoreModel(coreRegularExpressions);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return regularExpressions;
        }

        /// <summary>
        /// This operation is used to add regular expression into server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="expressionToAdd">Regular expression to add.</param>
        public void AddRegularExpression(string sessionId,
                  Model.Server.RegularExpression2 expressionToAdd)
        {
            try
            {
                // Only null is rejected. The content of the expression is left for the core server
                // to validate.
                ArgumentValidator.ValidateForNotNull("expressionToAdd", expressionToAdd);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Server.RegularExpression coreExpressionToAdd =
                        expressionToAdd.ConvertToCoreModel();

                    service.AddRegularExpression(sessionId, coreExpressionToAdd);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to update existing regular expression into server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="expressionToUpdate">Regular expression to update.</param>
        public void UpdateRegularExpression(string sessionId,
               Model.Server.RegularExpression2 expressionToUpdate)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("expressionToUpdate", expressionToUpdate);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service =
                    factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Server.RegularExpression coreExpressionToUpdate=
                        expressionToUpdate.ConvertToCoreModel();

                    service.UpdateRegularExpression(sessionId, coreExpressionToUpdate);

                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to Delete regular expression from server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="identity">Regular Expression Identity</param>
        public void DeleteRegularExpression(string sessionId,
                Model.Server.RegularExpressionIdentity identity)
        {

            try
            {
                // Only the identity object is checked for null. Its fields are passed through as
                // they are.
                ArgumentValidator.ValidateForNotNull("identity", identity);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model
                    Core.Server.RegularExpressionIdentity coreIdentityToDelete =
                                                                            identity.ConvertToCoreModel();

                    service.DeleteRegularExpression(sessionId, coreIdentityToDelete);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// This operation is used to get regular expression by Id from the server.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="regularExpressionIdentity">Regular Expression Identity</param>
        /// <returns>A regular expression item.</returns> 
        public Model.Server.RegularExpression2 GetRegularExpression(string sessionId,
            Model.Server.RegularExpressionIdentity regularExpressionIdentity)
        {
            Model.Server.RegularExpression2 regularExpression =
                      new Model.Server.RegularExpression2();
            try
            {
                ArgumentValidator.ValidateForNotNull("regularExpressionIdentity", regularExpressionIdentity);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    Core.Server.RegularExpressionIdentity coreRegularExpressionIdentity =
                                                                     regularExpressionIdentity.ConvertToCoreModel();

                    Core.Server.RegularExpression coreRegularExpression =
                        service.GetRegularExpression(sessionId, coreRegularExpressionIdentity);

                    regularExpression.ConvertFromCoreModel(coreRegularExpression);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return regularExpression;
        }

        /// <summary>
        /// This operation is used to verify that a condition text is under the correct format and contains valid variables
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="conditionText">Condition text being validated</param>                                
        /// <param name="variables">Job variables which could potentially be a part of the condition text.</param>
        /// <returns>A Condition Validation Result.</returns>
        public Model.Variables.ConditionValidationResult ValidateConditionText(string sessionId, string conditionText,
                                                  Model.Variables.InputVariableCollection variables)
        {
            // The result starts out invalid with an empty message. If ConvertFromCoreModel fills
            // it, the caller sees the core server's verdict; a failure turns into a fault, so this
            // default is never returned.
            Model.Variables.ConditionValidationResult validationResult = new Model.Variables.ConditionValidationResult()
            {
                IsValid = false,
                ErrorMessage = string.Empty
            };
            
            try
            {
                // An empty condition text is rejected before any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("conditionText", conditionText);
                ArgumentValidator.ValidateForNotNull("variables", variables);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    //Convert from SDK model to Core Model

                    //We want all variables even if they are soft deleted and read only so that we do not fail conditions that are more restrictive than the actual variables
                    Core.Variables.JobVariableCollection variablesCoreCollection = new Core.Variables.JobVariableCollection();

                    // Every input variable is converted and added, with nothing filtered out, so
                    // the condition is checked against the full set the caller passed. An empty
                    // collection passes validation and sends no variables.
                    foreach (Model.Variables.InputVariable item in variables)
                    {
                        Core.Variables.JobVariable sessionVariable =
                                                   item.ConvertToCoreModel();
                        variablesCoreCollection.Add(sessionVariable);
                    }

                    Core.Variables.ConditionValidationResult result = service.ValidateConditionText(sessionId, conditionText, variablesCoreCollection);
                    // The verdict and the error message both come from the core result. This
                    // method adds no logic of its own.
                    validationResult.ConvertFromCoreModel(result);
                }

            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return validationResult;
        }

        /// <summary>
        /// This operation is used to get work allocation rules.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="workAllocationFilter">Work Alllocation rules filter</param>
        /// <returns>A Collection of work allocation rules.</returns> 
        public Model.WorkAllocation.WorkAllocationRuleSummaryCollection GetWorkAllocationRules(string sessionId, Model.WorkAllocation.WorkAllocationRuleFilter workAllocationFilter)
        {
            Model.WorkAllocation.WorkAllocationRuleSummaryCollection workAllocationRulesCollection =
                      new Model.WorkAllocation.WorkAllocationRuleSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationfilter", workAllocationFilter);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    // The filter is converted first so that the category id is read from the core
                    // model and not from the SDK one.
                    Core.WorkAllocation.WorkAllocationRuleFilter coreFilter =
                                                     workAllocationFilter.ConvertToCoreModel();

                   // Only the category id from the converted filter reaches the core server. No
                   // other field on the filter has any effect on the result. The CategoryIdentity
                   // on the converted filter must be non-null, or this line throws and the caller
                   // gets a fault.
                   Core.WorkAllocation.WorkAllocationRuleSummaryCollection coreWorkAllocationRulesCollection =
                        service.GetWorkAllocationRulesForCategory(sessionId, coreFilter.CategoryIdentity.Id);

                    workAllocationRulesCollection.ConvertFromCoreModel(coreWorkAllocationRulesCollection);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return workAllocationRulesCollection;
        }

        /// <summary>
        /// Adds a new DAS connection string.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="connectionString">The connection string.</param>        
        public void AddDASConnectionString(string sessionId, string connectionString)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

                // Connection strings are handled by the core form service, not the server service.
                // This method therefore opens a form-service channel.
                using (CoreServiceChannelFactory<CoreServices.IFormService> factory =
                    Core.CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    CoreServices.IFormService service = factory.CreateChannel();
                    service.AddConnectionString(sessionId, connectionString);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Removes a DAS connection string.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="connectionString">The connection string.</param>       
        public void DeleteDASConnectionString(string sessionId, string connectionString)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

                using (CoreServiceChannelFactory<CoreServices.IFormService> factory =
                        Core.CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    CoreServices.IFormService service = factory.CreateChannel();
                    service.DeleteConnectionString(sessionId, connectionString);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Updates a DAS connection string.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="oldConnectionString">The old connection string.</param>
        public void UpdateDASConnectionString(string sessionId, string connectionString,
            string oldConnectionString)
        {
            try
            {
                // Both the old and the new string must be non-empty. The old one is checked first,
                // so if both are empty the fault names oldConnectionString.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("oldConnectionString", oldConnectionString);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

                using (CoreServiceChannelFactory<CoreServices.IFormService> factory =
                        Core.CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    CoreServices.IFormService service = factory.CreateChannel();
                    // The core call takes the new string before the old one. This order is the
                    // reverse of the names' order in validation, so keep it when editing.
                    service.UpdateConnectionString(sessionId, connectionString, oldConnectionString);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Gets the list of Das connection strings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>List of connection strings</returns>
        public Model.Server.StringCollection GetDASConnectionStrings(string sessionId)
        {
            Model.Server.StringCollection connectionStrings = new Model.Server.StringCollection();

            try
            {
                using (CoreServiceChannelFactory<CoreServices.IFormService> factory =
                        Core.CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    CoreServices.IFormService service = factory.CreateChannel();
                    List<string> coreConnectionStrings = service.RetrieveConnectionStrings(sessionId);
                    // If the core service returns null, the caller gets an empty collection, not
                    // null.
                    if (coreConnectionStrings != null)
                    {
                        foreach (string str in coreConnectionStrings)
                        {
                            // Strings are copied one by one in the order the core service returned
                            // them. Duplicates are kept.
                            connectionStrings.Add(str);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return connectionStrings;

        }

        /// <summary>
        /// This operation is used to get system variables.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="serverVariablesFilter">Server Variable Filter</param>
        /// <returns>A variables summary collection.</returns> 
        public Model.Variables.VariableSummaryCollection GetServerVariables(string sessionId,
                Model.Server.ServerVariablesFilter serverVariablesFilter)
        {
            Model.Variables.VariableSummaryCollection serverVariables =
                      new Model.Variables.VariableSummaryCollection();

            try
            {
                // The filter is required here. A null filter produces a fault before any channel
                // is opened.
                ArgumentValidator.ValidateForNotNull("serverVariablesFilter", serverVariablesFilter);

                using (CoreServiceChannelFactory<CoreServices.IServerService> factory =
                        CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    CoreServices.IServerService service = factory.CreateChannel();

                    Core.Server.ServerVariablesFilter coreServerVariablesFilter =
                                                          serverVariablesFilter.ConvertToCoreModel();

                    Core.Variables.VariableSummaryCollection coreServerVariables =
                                              service.GetServerVariables(sessionId, coreServerVariablesFilter);

                    // The summaries come back in whatever order the core server returns them.
                    serverVariables.ConvertFromCoreModel(coreServerVariables);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return serverVariables;
        }

    }
}
