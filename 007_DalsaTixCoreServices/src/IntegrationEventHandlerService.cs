/*
 * Receives events from external integration sites, looks up the mappings configured for each event
 * and turns every mapping that passes its filters into a job-service call. HandleIntegrationEvent
 * filters each mapping: Update events from two add-in ids need a runtime-name match, and events
 * from the add-in labelled Web service need a resolved site and a matching DataAreaId company
 * value. It then attaches the incoming runtime data to the mapping and hands it to
 * ExecuteEventAction. That method switches on the action type to one of five Perform methods. Each
 * builds job variables or case and job identities from the mapped data through
 * GetRuntimeValueForMetaDataOrLiteral, then calls a new JobService. Errors at every level are
 * converted by ExceptionHandler.ProcessExceptionAsFault before being rethrown.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// Handles integration events raised by external systems and performs the mapped actions.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class IntegrationEventHandlerService : DefaultServiceBehavior, IIntegrationEventHandlerService
	{
        /// <summary>
        /// Runs all mapped actions for one incoming event. A null event fails validation before the
        /// try block, so that error is not converted into a fault here. Mappings are processed in
        /// order, and one skipped through continue does not stop later ones.
        /// </summary>
        public void HandleIntegrationEvent(IntegrationEvent integrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);
            try
            {
                // Every action runs under GlobalSettings.SystemSessionId, since this method takes
                // no session argument.
                string sessionId = GlobalSettings.SystemSessionId;
                IntegrationReader integrationReader = new IntegrationReader();
                // A null result means no mappings exist, and the method returns without doing
                // anything.
                MappedIntegrationEventCollection mappedEvents = integrationReader.GetIntegrationEventMappings(integrationEvent);
                if (mappedEvents != null)
                {
                    foreach (MappedIntegrationEvent mappedEvent in mappedEvents)
                    {
                        // The filter applies only when the add-in id is one of the two listed
                        // values and the event name is Update in any letter case. For example, an
                        // event named "update" from the add-in labelled Web service must pass
                        // FireCrmEvent, while a "Create" event skips this check.
                        if ((integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "99D095FAAB2D4D29B6DC0FFB9A0D713F" /*MSCRM*/ || integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "6F6921D498FE4D80B67D39BDD547084E" /*Web service*/)
                            && integrationEvent.Name.Equals("Update", StringComparison.OrdinalIgnoreCase))
                        {
                            if (!FireCrmEvent(integrationEvent, mappedEvent))
                                continue;
                        }
                        // For the add-in labelled Web service, the site identity is resolved from
                        // its location. The result replaces the identity on the incoming event
                        // itself, so later mappings in this loop read the replaced identity.
                        if (integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id == "6F6921D498FE4D80B67D39BDD547084E") /*Web service*/
                        {
                            integrationEvent.Identity.IntegrationSiteIdentity = integrationReader.GetIntegrationSiteIdUsingLocation(integrationEvent.Identity.IntegrationSiteIdentity);
                            // An empty resolved Id means no matching site, so this mapping is
                            // skipped.
                            if (string.IsNullOrEmpty(integrationEvent.Identity.IntegrationSiteIdentity.Id))
                            {
                                continue;
                            }

                            // match company from Integration site to mapped Integration event
                            IntegrationSite integrationsite = integrationReader.GetIntegrationSite(integrationEvent.Identity.IntegrationSiteIdentity);
                            // The company value is the DataAreaId runtime item. A missing item, or
                            // a value that differs from the site setting at index 4 (ordinal
                            // comparison, ignoring case), skips the mapping. The value is cast to
                            // string, so a non-string DataAreaId value throws and ends up as a
                            // fault.
                            IntegrationData companyName = GetCompanyName(integrationEvent);
                            if (companyName == null || string.Compare(integrationsite.IntegrationSiteSettings[4].Value, (string)companyName.Value, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                continue;
                            }
                        }
                        // The Perform methods resolve RuntimeName lookups against
                        // mappedEvent.Event.RuntimeData, so the incoming data must be attached
                        // before dispatch.
                        mappedEvent.Event.RuntimeData = integrationEvent.RuntimeData;
                        ExecuteEventAction(sessionId, mappedEvent);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure in lookup or in an action passes through ProcessExceptionAsFault
                // again before leaving the service. This includes a fault already produced by an
                // inner handler.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Dispatches one mapped event by its action type to the matching Perform method, passing
        /// the session id through unchanged. An action type outside the five handled values matches
        /// no case and does nothing.
        /// </summary>
        public void ExecuteEventAction(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            ArgumentValidator.ValidateForNotNull("mappedEvent", mappedEvent);
            try
            {
                switch ((IntegrationActionType)mappedEvent.Action.ActionType)
                {
                    case IntegrationActionType.CreateNewJob:
                        PerformCreateNewJob(sessionId, mappedEvent);
                        break;
                    case IntegrationActionType.CreateNewCase:
                        PerformCreateNewCase(sessionId, mappedEvent);
                        break;
                    case IntegrationActionType.CreateJobInCase:
                        PerformCreateJobInCase(sessionId, mappedEvent);
                        break;
                    case IntegrationActionType.ChangeState:
                        PerformChangeState(sessionId, mappedEvent);
                        break;
                    case IntegrationActionType.RaiseEvent:
                        PerformRaiseEvent(sessionId, mappedEvent);
                        break;
                }
            }
            catch (Exception exception)
            {
                // Faults from the Perform methods are passed through ProcessExceptionAsFault here,
                // and once more in HandleIntegrationEvent when called from there.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Returns the first runtime item whose Name equals DataAreaId ignoring case, or null when
        /// there is none. HandleIntegrationEvent treats null as a company mismatch.
        /// </summary>
        private IntegrationData GetCompanyName(IntegrationEvent e)
        {
            return e.RuntimeData.Where(integrationData => integrationData.Name.Equals("DataAreaId", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

		/// <summary>
		/// Builds a list with one entry per variable of the current server, using the variable name
		/// as both Name and RuntimeName and writing the type as its enum name through format G. The
		/// given runtime data follows these entries. Runtime data is appended only when at least
		/// one server variable exists, so with no server variables the result is empty even if
		/// runtimeData has items. Because server entries come first, a first-match search such as
		/// GetRuntimeDataValue returns a server variable over a runtime item with the same
		/// RuntimeName.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is ok")]
		private IntegrationDataCollection GetServerVariablesAsIntegrationData(IntegrationDataCollection runtimeData)
		{
            IntegrationDataCollection integrationData = new IntegrationDataCollection();
            try
            {
                ServerReader serverReader = new ServerReader();
                ServerVariablesFilter serverVariablesFilter = new ServerVariablesFilter();
                // The filter's server identity is filled with this server's id and is also passed
                // as the first argument of GetServerVariables.
                serverVariablesFilter.ServerIdentity=new ServerIdentity();
                serverVariablesFilter.ServerIdentity.Id=serverReader.GetServerId();
                VariableCollection serverVariables = serverReader.GetServerVariables(serverVariablesFilter.ServerIdentity, serverVariablesFilter);
                if (serverVariables != null && serverVariables.Count > 0)
                {
                    foreach (Variable serverVariable in serverVariables)
                    {
                        IntegrationData integrationDataItem = new IntegrationData();
                        integrationDataItem.Name = serverVariable.Identity.Name;
                        integrationDataItem.RuntimeName = serverVariable.Identity.Name;
                        integrationDataItem.Type = serverVariable.VariableType.ToString("G");
                        integrationDataItem.Value = serverVariable.Value;
                        integrationData.Add(integrationDataItem);
                    }
                    if (runtimeData != null)
                    {
                        foreach (IntegrationData runtimeDataIntegrationData in runtimeData)
                        {
                            integrationData.Add(runtimeDataIntegrationData);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return integrationData;
		}

        /// <summary>
        /// Returns true as soon as any runtime name in the mapping's event misc data equals,
        /// case-sensitively, any runtime name in the incoming event's misc data. It returns false
        /// when nothing matches or either list is empty. For example, mapping names {A, B} against
        /// incoming {C, B} return true on B; against {C} they return false, and the caller skips
        /// that mapping.
        /// </summary>
        private bool FireCrmEvent(IntegrationEvent integrationEvent, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                foreach (IntegrationData eventData in mappedEvent.Event.EventSource.EventMiscData)
                {
                    foreach (IntegrationData mappingData in integrationEvent.EventSource.EventMiscData)
                    {
                        if (eventData.RuntimeName == mappingData.RuntimeName)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return false;
        }

        /// <summary>
        /// This method creates a new job
        /// </summary>
        /// <param name="sessionId">Type is <see cref="System.String" />.</param>
        /// <param name="mappedEvent">Type is <see cref="DalsaTix.Core.Model.Integration.MappedIntegrationEvent"/>.</param>
        private void PerformCreateNewJob(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                // Each mapped item becomes a data variable whose Id and Name are both
                // MappingDataId.
                VariableCollection variables = new VariableCollection();
                if (mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        Variable variable = new Variable();
                        variable.Identity = new VariableIdentity();
                        variable.Identity.Name = mappedData.MappingDataId;
                        variable.Identity.Id = mappedData.MappingDataId;
                        variable.VariableType = VariableType.Data;
                        variable.Value = GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData);
                        // A variable is kept when it is bound to a runtime name, even if the
                        // lookup found nothing and the value is null, or when a literal produced a
                        // non-null value. For example, an item with no runtime name and an empty
                        // literal gives null and is dropped. An item bound to runtime name X that
                        // is absent from the runtime data is still sent, with a null value.
                        if (!string.IsNullOrEmpty(mappedData.Data.RuntimeName) || variable.Value != null)
                        {
                            variables.Add(variable);
                        }
                    }
                }
                ProcessInitialization processInitialization = new ProcessInitialization();
                JobVariableCollection jobVariables = new JobVariableCollection(variables);
                processInitialization.InputVariables = jobVariables;
                JobService jobService = new JobService();
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = mappedEvent.Action.ProcessId;
                // The job is created for the action's process id with the collected variables as
                // input, even when no variables were collected.
                jobService.CreateJob(sessionId, processIdentity, processInitialization, DataFormat.Default, JobEvaluationType.Full);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Reads the job id and target state from the mapped data and asks JobService to change
        /// that job's state. Items of other mapping types are ignored, and when several items share
        /// a type the last one wins.
        /// </summary>
        private void PerformChangeState(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                // Two Mapped data are required to perform  change state. Job Id and State.
                DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity = new Core.Model.Jobs.JobIdentity();
                string state=string.Empty;
                if (mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        if (mappedData.MappingType == (short)DataMappingType.JobMapping)
                        {
                            // Convert.ToString turns a null resolved value into an empty string,
                            // so an unresolved mapping yields an empty id or state rather than
                            // null.
                            jobIdentity.Id = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else if (mappedData.MappingType == (short)DataMappingType.StateMapping)
                        {
                            state = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                    }
                }
                JobService jobService = new JobService();
                // The call is made even when no job or state mapping was found, leaving the id at
                // its default and the state empty.
                jobService.ChangeJobState(sessionId, jobIdentity, state, false, (short)JobStatus.NotSet);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Linear search that returns the Value of the first item whose RuntimeName equals the
        /// given name exactly (ordinal, case-sensitive), or null when none matches. A found item
        /// whose Value is null cannot be told apart from no match.
        /// </summary>
        private object GetRuntimeDataValue(IntegrationDataCollection integrationData, string mappedRuntimeName)
        {
            foreach (IntegrationData variable in integrationData)
            {
                if (variable.RuntimeName == mappedRuntimeName)
                {
                    return variable.Value;
                }
            } 
            return null;
        }

        /// <summary>
        /// Resolves one mapped item. A non-empty Data.RuntimeName always takes precedence and is
        /// looked up in the runtime data; otherwise a literal is used when its ToString text is
        /// non-empty; otherwise the result is null. For example, runtime name OrderNo with runtime
        /// item OrderNo=42 gives 42 even if a literal 7 is also set. No runtime name with literal 7
        /// gives 7, and no runtime name with an empty literal gives null.
        /// </summary>
        private object GetRuntimeValueForMetaDataOrLiteral(IntegrationDataCollection runtimeData, MappedIntegrationData mappedData)
        {
            object value = null;
            try
            {
                // If variable based evaluate against runtime data
                if (!String.IsNullOrEmpty(mappedData.Data.RuntimeName))
                {
                    value = GetRuntimeDataValue(runtimeData, mappedData.Data.RuntimeName);
                }
                else if (mappedData.LiteralValue != null && !string.IsNullOrEmpty(mappedData.LiteralValue.ToString()))
                {
                    value = mappedData.LiteralValue;
                }
                else
                {
                    value = null;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return value;
        }

        /// <summary>
        /// This method creates a new case
        /// </summary>
        /// <param name="sessionId">Type is <see cref="System.String" />.</param>
        /// <param name="mappedEvent">Type is <see cref="DalsaTix.Core.Model.Integration.MappedIntegrationEvent"/>.</param>
        private void PerformCreateNewCase(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                // Case reference items set the reference passed to CreateNewCase and do not become
                // variables. Every other item becomes a data variable under the same keep rule as
                // in PerformCreateNewJob. With several reference items the last one wins.
                VariableCollection variables = new VariableCollection();
                string caseReference = string.Empty;
                if (mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        if (mappedData.MappingType == (short)DataMappingType.CaseRefMapping)
                        {
                            caseReference = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            Variable variable = new Variable();
                            variable.Identity = new VariableIdentity();
                            variable.Identity.Id = mappedData.MappingDataId;
                            variable.Identity.Name = mappedData.MappingDataId;
                            variable.VariableType = VariableType.Data;
                            variable.Value = GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData);
                            if (!string.IsNullOrEmpty(mappedData.Data.RuntimeName) || variable.Value != null)
                            {
                                variables.Add(variable);
                            }
                        }
                    }
                }
                ProcessInitialization processInitialization = new ProcessInitialization();
                JobVariableCollection jobVariables = new JobVariableCollection(variables);
                processInitialization.InputVariables = jobVariables;
                JobService jobService = new JobService();
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = mappedEvent.Action.ProcessId;
                // The case is created for the action's process id even when no reference item was
                // mapped, in which case an empty reference is passed.
                jobService.CreateNewCase(sessionId, processIdentity, caseReference, processInitialization, DataFormat.Default);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This method creates a new job and associate it to a case
        /// </summary>
        /// <param name="sessionId">Type is <see cref="System.String" />.</param>
        /// <param name="mappedEvent">Type is <see cref="DalsaTix.Core.Model.Integration.MappedIntegrationEvent"/>.</param>
        private void PerformCreateJobInCase(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                VariableCollection variables = new VariableCollection();
                // The first pass fills the case identity from reference and id items, the last of
                // each type winning, and turns all other items into variables. The second pass
                // chooses which creation call to make.
                DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseIdentity = new Core.Model.CaseProcesses.CaseIdentity();
                DataFormat dataFormat = DataFormat.Default;
                if (mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        if (mappedData.MappingType == (short)DataMappingType.CaseRefMapping)
                        {
                            caseIdentity.CaseReference = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else if (mappedData.MappingType == (short)DataMappingType.CaseIdMapping)
                        {
                            caseIdentity.CaseId = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            Variable variable = new Variable();
                            variable.Identity = new VariableIdentity();
                            variable.Identity.Id = mappedData.MappingDataId;
                            variable.Identity.Name = mappedData.MappingDataId;
                            variable.VariableType = VariableType.Data;
                            variable.Value = GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData);
                            if (!string.IsNullOrEmpty(mappedData.Data.RuntimeName) || variable.Value != null)
                            {
                                variables.Add(variable);
                            }
                        }
                    }
                }
                ProcessInitialization processInitialization = new ProcessInitialization();
                JobVariableCollection jobVariables = new JobVariableCollection(variables);
                processInitialization.InputVariables = jobVariables;
                JobService jobService = new JobService();
                // The second pass scans the mapped items in order and makes at most one call,
                // chosen by whichever case reference or case id item comes first. For order [data,
                // CaseId, CaseRef], CreateJobInCase is used with both identity fields set. If
                // neither type is present, or there is no mapped data, no job is created.
                if (mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        // A new identity is built for each item, but it always carries the same
                        // action process id.
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = mappedEvent.Action.ProcessId;
                        if (mappedData.MappingType == (short)DataMappingType.CaseRefMapping)
                        {
                            jobService.CreateJobInCaseUsingRef(sessionId, processIdentity, caseIdentity, processInitialization, dataFormat);
                            break;
                        }
                        else if (mappedData.MappingType == (short)DataMappingType.CaseIdMapping)
                        {
                            jobService.CreateJobInCase(sessionId, processIdentity, caseIdentity, processInitialization, dataFormat);
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Builds a job event from job id, event name and source items and raises it through
        /// JobService. The last item of each type wins, and items of other types are ignored.
        /// </summary>
        private void PerformRaiseEvent(string sessionId, MappedIntegrationEvent mappedEvent)
        {
            try
            {
                JobEvent jobEvent = new JobEvent();
                JobService jobService = new JobService();
                if (mappedEvent != null && mappedEvent.Data != null && mappedEvent.Data.Count > 0)
                {
                    foreach (MappedIntegrationData mappedData in mappedEvent.Data)
                    {
                        if (mappedData.MappingType == (short)DataMappingType.JobMapping)
                        {
                            // The job identity is created only when a job mapping is present;
                            // without one, the event keeps whatever JobIdentity a new JobEvent
                            // has.
                            jobEvent.JobIdentity = new DalsaTix.Core.Model.Jobs.JobIdentity();
                            jobEvent.JobIdentity.Id = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else if (mappedData.MappingType == (short)DataMappingType.EventMapping)
                        {
                            jobEvent.Event = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                        else if (mappedData.MappingType == (short)DataMappingType.SourceMapping)
                        {
                            jobEvent.Source = Convert.ToString(GetRuntimeValueForMetaDataOrLiteral(mappedEvent.Event.RuntimeData, mappedData), CultureInfo.InvariantCulture);
                        }
                    }
                }
                // RaiseEvent is called even when no mapped data exists, with the event fields left
                // at their defaults.
                jobService.RaiseEvent(sessionId, jobEvent);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
