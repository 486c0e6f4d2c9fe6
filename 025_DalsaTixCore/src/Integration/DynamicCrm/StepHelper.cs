/*
 * Maps plug-in registration steps onto sdkmessageprocessingstep records on a CRM server.
 * GetPluginSteps builds XrmPluginStep objects from the registration, looks up their message and
 * filter ids, and marks which steps and images already exist. RegisterStep and UpdateStep then
 * write a step through ToEntity, while the unregister methods remove records through Delete and
 * report CRM faults into an error list. Each public method opens its own XrmService from the
 * server details and disposes of it. RegisterStep, or a match found by GetPluginSteps, must set
 * StepId before AddStepToSolution runs, because the solution component is added by that id.
 */
namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using DalsaTix.Integration.Model;

    using Microsoft.Crm.Sdk.Messages;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Query;

    /// <summary>
    /// Registers, updates and removes plug-in steps (sdkmessageprocessingstep) on a CRM server.
    /// </summary>
    public class StepHelper
    {
        /// <summary>
        /// Logical names of the step, secure configuration and image entities. They are used both
        /// in queries and as the entity names passed to Delete.
        /// </summary>
        private const string StepEntity = "sdkmessageprocessingstep";
        private const string SecureConfigEntity = "sdkmessageprocessingstepsecureconfig";
        private const string ImageEntity = "sdkmessageprocessingstepimage";

        /// <summary>
        /// Fills the server plug-in with the steps to handle. The steps of the registration are
        /// matched against those already on the server (same plug-in, message and entity); a
        /// registration plug-in with no steps takes every step the server holds for the plug-in.
        /// Images of type None are left out.
        /// </summary>
        public XrmPlugin GetPluginSteps(XrmServerDetails serverDetails, Plugin plugin, XrmPlugin xrmPlugin, string pluginName, XrmItem pluginItem)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            ArgumentValidator.ValidateForNotNull("plugin", plugin);
            ArgumentValidator.ValidateForNotNull("xrmPlugin", xrmPlugin);
            ArgumentValidator.ValidateForNotNull("pluginItem", pluginItem);

            // One service serves every query of this call and is disposed when the method returns.
            using (XrmService service = PluginHelper.CreateService(serverDetails))
            {
                // When the plug-in is not yet on the server there is nothing to collect, and the
                // plug-in comes back with no steps added. Steps collected here get only ids, the
                // secure configuration id and images; their other settings stay at their defaults.
                if (plugin.Steps.Count == 0)
                {
                    if (pluginItem.Exists)
                    {
                        // Only the secure configuration reference is read. Every step whose
                        // eventhandler is the plug-in is taken, whatever its message.
                        QueryExpression query = new QueryExpression(StepEntity) { ColumnSet = new ColumnSet("sdkmessageprocessingstepsecureconfigid") };
                        query.Criteria.AddCondition("eventhandler", ConditionOperator.Equal, pluginItem.ItemId);
                        foreach (Entity existing in service.RetrieveMultiple(query).Entities)
                        {
                            XrmPluginStep step = new XrmPluginStep { StepId = existing.Id, Exists = true, PluginId = pluginItem.ItemId };
                            // A step with no secure configuration still gets an
                            // XrmSecureConfiguration with a null id, which
                            // UnregisterSecureConfiguration treats as nothing to delete.
                            step.SecureConfiguration = new XrmSecureConfiguration { SecureConfigurationId = existing.GetAttributeValue<EntityReference>("sdkmessageprocessingstepsecureconfigid")?.Id };
                            AddExistingImages(service, step);
                            xrmPlugin.Steps.Add(step);
                        }
                    }

                    return xrmPlugin;
                }

                foreach (PluginStep pluginStep in plugin.Steps)
                {
                    // For example, pluginName "AccountPlugin", message "Create" and entity
                    // "account" give the name "AccountPlugin: Create of account".
                    XrmPluginStep step = new XrmPluginStep
                    {
                        PluginId = pluginItem.ItemId,
                        Name = string.Format(CultureInfo.InvariantCulture, "{0}: {1} of {2}", pluginName, pluginStep.PluginMessage, pluginStep.PrimaryEntity),
                        Mode = pluginStep.Mode,
                        Rank = pluginStep.Rank,
                        Stage = pluginStep.Stage,
                        Deployment = pluginStep.Deployment,
                        InvocationSource = pluginStep.InvocationSource,
                        UnsecureConfiguration = pluginStep.UnsecureConfiguration,
                        SecureConfiguration = new XrmSecureConfiguration { Configuration = pluginStep.SecureConfiguration }
                    };
                    // Throws ArgumentException when the server has no message of that name. That
                    // ends the loop, and steps already added to xrmPlugin stay there.
                    step.MessageId = GetMessageId(service, pluginStep.PluginMessage);
                    // Null when the step has no primary entity or when no filter matches the
                    // message and entity.
                    step.MessageFilterId = GetMessageFilterId(service, step.MessageId, pluginStep.PrimaryEntity);

                    Entity existing = null;
                    // A plug-in that is not on the server can have no steps, so the lookup is
                    // skipped and the step stays new.
                    if (pluginItem.Exists)
                    {
                        QueryExpression query = new QueryExpression(StepEntity) { ColumnSet = new ColumnSet("sdkmessageprocessingstepsecureconfigid") };
                        query.Criteria.AddCondition("eventhandler", ConditionOperator.Equal, pluginItem.ItemId);
                        query.Criteria.AddCondition("sdkmessageid", ConditionOperator.Equal, step.MessageId);
                        // Without a filter id the match is on plug-in and message alone, so a step
                        // for any entity of that message can match.
                        if (step.MessageFilterId.HasValue)
                        {
                            query.Criteria.AddCondition("sdkmessagefilterid", ConditionOperator.Equal, step.MessageFilterId.Value);
                        }

                        // If several steps share the plug-in, message and filter, only the first
                        // one returned is used.
                        existing = service.RetrieveMultiple(query).Entities.FirstOrDefault();
                    }

                    if (existing != null)
                    {
                        step.StepId = existing.Id;
                        step.Exists = true;
                        // The existing id is kept so that the entity ToEntity builds for
                        // UpdateStep still carries the step's link to its secure configuration.
                        step.SecureConfiguration.SecureConfigurationId = existing.GetAttributeValue<EntityReference>("sdkmessageprocessingstepsecureconfigid")?.Id;
                    }

                    // Images of type None are dropped here. Only steps that already exist are
                    // searched for a matching image.
                    foreach (Image image in pluginStep.Images.Where(item => item.ImageType != XrmImageType.None))
                    {
                        XrmPluginImage xrmImage = new XrmPluginImage { Step = step, EntityAlias = image.EntityAlias, MessagePropertyName = image.MessageProperty, ImageType = image.ImageType };
                        if (step.Exists)
                        {
                            QueryExpression query = new QueryExpression(ImageEntity) { ColumnSet = new ColumnSet(false) };
                            // An image matches by step and entity alias alone; the message
                            // property and image type are not compared.
                            query.Criteria.AddCondition("sdkmessageprocessingstepid", ConditionOperator.Equal, step.StepId);
                            query.Criteria.AddCondition("entityalias", ConditionOperator.Equal, image.EntityAlias);
                            Entity existingImage = service.RetrieveMultiple(query).Entities.FirstOrDefault();
                            if (existingImage != null)
                            {
                                xrmImage.ImageId = existingImage.Id;
                                xrmImage.Exists = true;
                            }
                        }

                        step.Images.Add(xrmImage);
                    }

                    xrmPlugin.Steps.Add(step);
                }
            }

            return xrmPlugin;
        }

        /// <summary>
        /// Registers a new step, with its secure configuration when it has one, and returns its id.
        /// </summary>
        public Guid RegisterStep(XrmServerDetails serverDetails, XrmPluginStep step)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            ArgumentValidator.ValidateForNotNull("step", step);

            using (XrmService service = PluginHelper.CreateService(serverDetails))
            {
                // The secure configuration record is created first because ToEntity only links it
                // when SecureConfigurationId has a value. A null or empty configuration creates no
                // record.
                if (step.SecureConfiguration != null && !string.IsNullOrEmpty(step.SecureConfiguration.Configuration))
                {
                    Entity secureConfig = new Entity(SecureConfigEntity);
                    secureConfig["secureconfig"] = step.SecureConfiguration.Configuration;
                    step.SecureConfiguration.SecureConfigurationId = service.Create(secureConfig);
                }

                Entity entity = ToEntity(step);
                // StepId and Exists are set on the step that was passed in, so later calls such as
                // AddStepToSolution can use the new id.
                step.StepId = service.Create(entity);
                step.Exists = true;
                return step.StepId;
            }
        }

        /// <summary>
        /// Writes the step's settings over the registered step.
        /// </summary>
        public bool UpdateStep(XrmServerDetails serverDetails, XrmPluginStep step)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            ArgumentValidator.ValidateForNotNull("step", step);

            using (XrmService service = PluginHelper.CreateService(serverDetails))
            {
                // Every attribute ToEntity builds is written, so the name, mode, rank, stage and
                // unsecure configuration on the server take the object's values. The secure
                // configuration record's own text is not touched.
                Entity entity = ToEntity(step);
                entity.Id = step.StepId;
                service.Update(entity);
                // The method never returns false; any failure leaves through an exception instead.
                return true;
            }
        }

        /// <summary>
        /// Adds the step to the registration's unmanaged solution, when it names one.
        /// </summary>
        public void AddStepToSolution(AssemblyRegistration assemblyRegistration, Registration registration, XrmPluginStep step)
        {
            ArgumentValidator.ValidateForNotNull("assemblyRegistration", assemblyRegistration);
            ArgumentValidator.ValidateForNotNull("registration", registration);
            ArgumentValidator.ValidateForNotNull("step", step);
            if (string.IsNullOrEmpty(registration.SolutionUniqueName))
            {
                return;
            }

            using (XrmService service = PluginHelper.CreateService(assemblyRegistration.XrmServerDetails))
            {
                // StepId must already be set, either by RegisterStep or by a match found in
                // GetPluginSteps.
                service.Execute(new AddSolutionComponentRequest
                {
                    ComponentType = (int)SolutionComponentType.SdkMessageProcessingStep,
                    ComponentId = step.StepId,
                    SolutionUniqueName = registration.SolutionUniqueName
                });
            }
        }

        /// <summary>
        /// Deletes the step; a CRM fault is added to errors and gives false.
        /// </summary>
        public bool UnregisterStep(XrmServerDetails serverDetails, XrmPluginStep step, Collection<string> errors, SolutionComponentType componentType)
        {
            ArgumentValidator.ValidateForNotNull("step", step);
            // A step that was never registered counts as removed, so the method returns true
            // without calling the server.
            return step.Exists ? Delete(serverDetails, StepEntity, step.StepId, errors, componentType) : true;
        }

        /// <summary>
        /// Deletes the step's secure configuration; a CRM fault is added to errors and gives false.
        /// </summary>
        public bool UnregisterSecureConfiguration(XrmServerDetails serverDetails, XrmSecureConfiguration secureConfiguration, Collection<string> errors, SolutionComponentType componentType)
        {
            ArgumentValidator.ValidateForNotNull("secureConfiguration", secureConfiguration);
            return secureConfiguration.SecureConfigurationId.HasValue ? Delete(serverDetails, SecureConfigEntity, secureConfiguration.SecureConfigurationId.Value, errors, componentType) : true;
        }

        /// <summary>
        /// Each delete opens its own service. Only CRM organization faults are caught; they are
        /// recorded as "{componentType} {id}: {message}", and any other exception propagates. With
        /// a null errors list, a fault is reported only by the false result.
        /// </summary>
        internal static bool Delete(XrmServerDetails serverDetails, string entityName, Guid id, Collection<string> errors, SolutionComponentType componentType)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            try
            {
                using (XrmService service = PluginHelper.CreateService(serverDetails))
                {
                    service.Delete(entityName, id);
                }

                return true;
            }
            catch (FaultException<OrganizationServiceFault> exception)
            {
                if (errors != null)
                {
                    errors.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2}", componentType, id, exception.Message));
                }

                return false;
            }
        }

        /// <summary>
        /// Reads each image of the step with its alias and message property. ImageType is not read,
        /// so it keeps the enum's default value.
        /// </summary>
        private static void AddExistingImages(XrmService service, XrmPluginStep step)
        {
            QueryExpression query = new QueryExpression(ImageEntity) { ColumnSet = new ColumnSet("entityalias", "messagepropertyname") };
            query.Criteria.AddCondition("sdkmessageprocessingstepid", ConditionOperator.Equal, step.StepId);
            foreach (Entity image in service.RetrieveMultiple(query).Entities)
            {
                step.Images.Add(new XrmPluginImage
                {
                    ImageId = image.Id,
                    Exists = true,
                    Step = step,
                    EntityAlias = image.GetAttributeValue<string>("entityalias"),
                    MessagePropertyName = image.GetAttributeValue<string>("messagepropertyname")
                });
            }
        }

        /// <summary>
        /// If several messages share the name, the first one returned is used.
        /// </summary>
        private static Guid GetMessageId(XrmService service, string messageName)
        {
            QueryExpression query = new QueryExpression(SdkMessage.EntityLogicalName) { ColumnSet = new ColumnSet("sdkmessageid") };
            query.Criteria.AddCondition("name", ConditionOperator.Equal, messageName);
            Entity message = service.RetrieveMultiple(query).Entities.FirstOrDefault();
            if (message == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The CRM server has no message '{0}'.", messageName));
            }

            return message.Id;
        }

        /// <summary>
        /// With no primary entity this returns null, and ToEntity then writes no
        /// sdkmessagefilterid.
        /// </summary>
        private static Guid? GetMessageFilterId(XrmService service, Guid messageId, string primaryEntity)
        {
            if (string.IsNullOrEmpty(primaryEntity))
            {
                return null;
            }

            QueryExpression query = new QueryExpression(SdkMessageFilter.EntityLogicalName) { ColumnSet = new ColumnSet("sdkmessagefilterid") };
            query.Criteria.AddCondition("sdkmessageid", ConditionOperator.Equal, messageId);
            // primaryobjecttypecode is compared with the entity name exactly as the registration
            // gives it.
            query.Criteria.AddCondition("primaryobjecttypecode", ConditionOperator.Equal, primaryEntity);
            Entity filter = service.RetrieveMultiple(query).Entities.FirstOrDefault();
            return filter == null ? (Guid?)null : filter.Id;
        }

        /// <summary>
        /// Builds the record used by both create and update. The id is not set here; UpdateStep
        /// adds it.
        /// </summary>
        private static Entity ToEntity(XrmPluginStep step)
        {
            Entity entity = new Entity(StepEntity);
            entity["name"] = step.Name;
            entity["eventhandler"] = new EntityReference("plugintype", step.PluginId);
            entity["sdkmessageid"] = new EntityReference(SdkMessage.EntityLogicalName, step.MessageId);
            if (step.MessageFilterId.HasValue)
            {
                entity["sdkmessagefilterid"] = new EntityReference(SdkMessageFilter.EntityLogicalName, step.MessageFilterId.Value);
            }

            entity["mode"] = new OptionSetValue((int)step.Mode);
            entity["rank"] = step.Rank;
            entity["stage"] = new OptionSetValue((int)step.Stage);
            // Server is written as ServerOnly; every other deployment value is passed through as
            // its number.
            entity["supporteddeployment"] = new OptionSetValue(step.Deployment == XrmPluginStepDeployment.Server ? (int)XrmPluginStepDeployment.ServerOnly : (int)step.Deployment);
            entity["invocationsource"] = new OptionSetValue((int)step.InvocationSource);
            // Written even when null, so an update clears any unsecure configuration the server
            // held.
            entity["configuration"] = step.UnsecureConfiguration;
            if (step.SecureConfiguration != null && step.SecureConfiguration.SecureConfigurationId.HasValue)
            {
                entity["sdkmessageprocessingstepsecureconfigid"] = new EntityReference(SecureConfigEntity, step.SecureConfiguration.SecureConfigurationId.Value);
            }

            return entity;
        }
    }
}
