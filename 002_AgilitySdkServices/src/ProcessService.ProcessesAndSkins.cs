/*
 * Adapts SDK process and skin requests to a core process service reached over a WCF channel. Each
 * method opens a new channel factory in a using block and checks its non-session reference
 * arguments where it has any. It then converts the SDK arguments with ConvertToCoreModel, calls
 * the matching core operation and copies the core reply into a freshly created SDK object through
 * ConvertFromCoreModel. The methods share no state, so they can be called in any order. Any
 * exception, including a failed argument check, is caught and rethrown as the exception returned
 * by ExceptionHandler.ProcessExceptionAsFault. Several methods send Json or Xml as the data
 * format, depending on whether the current request arrived through a JSON endpoint.
 */
#pragma warning disable 1591
namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;

    using SdkServiceContracts = Agility.Sdk.Model.Interfaces.Services;

    /// <summary>
    /// This class defines an implementation of the the <see cref="IProcessService" /> interface as a Windows Communication Foundation (WCF) service.
    /// </summary>
    public partial class ProcessService : DefaultSdkServiceBehavior, SdkServiceContracts.IProcessService
    {
        /// <summary>
        /// Gets the recent processes in the system in an asynchronous manner.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>A new <see cref="Model.Processes.ProcessSummaryCollection"/> instance.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public Model.Processes.ProcessSummaryCollection GetRecentProcesses(string sessionId, Model.Processes.RecentProcessFilter filter)
        {
            // The empty SDK collection is created up front and filled in place by
            // ConvertFromCoreModel; it is only returned when every step succeeds, because any
            // failure leaves the method through the rethrow in the catch.
            Model.Processes.ProcessSummaryCollection result = new Model.Processes.ProcessSummaryCollection();
            DalsaTix.Core.Model.Processes.RecentProcessFilter coreFilter = null;
            try
            {
                // The check sits inside the try, so a null filter takes the same path through
                // ExceptionHandler.ProcessExceptionAsFault as a failing core call, and the caller
                // never sees a bare validation exception.
                ArgumentValidator.ValidateForNotNull("ProcessFilter", filter);

                // This method logs each step under LogCategory.None, so a log showing "About to
                // call core GetRecentProcesses" without the later conversion message points to the
                // core call or the conversion after it.
                Logger.LogMessage("About to create channel to call core service", LogCategory.None);
                // A new factory is built for every call and is disposed when the using block ends,
                // whether the call returns normally or throws into the catch below.
                using (CoreServiceChannelFactory<IProcessService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // The client is a proxy for the core process service, and all work below goes
                    // through it; it is used only inside the using block that owns its factory.
                    IProcessService client = channelFactory.CreateChannel();

                    Logger.LogMessage("Convert sdk to core model objects", LogCategory.None);
                    // The conversion happens after the channel is created, so a conversion failure
                    // still disposes the factory on its way to the catch.
                    coreFilter = filter.ConvertToCoreModel();

                    Logger.LogMessage("About to call core GetRecentProcesses", LogCategory.None);
                    // The session identifier is forwarded unchanged; this wrapper does no session
                    // check of its own and leaves that to the core service.
                    DalsaTix.Core.Model.Processes.ProcessSummaryCollection recentProcesses = client.GetRecentProcesses(sessionId, coreFilter);

                    Logger.LogMessage("Convert core to sdk model objects", LogCategory.None);
                    // The core reply is copied into the SDK collection created at the top of the
                    // method rather than returned directly, so callers only receive SDK model
                    // types.
                    result.ConvertFromCoreModel(recentProcesses);

                    Logger.LogMessage("Returned from Convert core to sdk model objects", LogCategory.None);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, without the stack trace. The throw
                // then raises whatever exception ProcessExceptionAsFault returns, not the original
                // one.
                Logger.LogMessage("Exception thrown: " + ex.Message, LogCategory.None);
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets processes from the system.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>A collection of <see cref="Model.Processes.ProcessSummary"/> instances.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public Model.Processes.ProcessSummaryCollection GetProcesses(string sessionId, Model.Processes.ProcessFilter filter)
        {
            // The empty SDK collection is the return value; it is filled only if the core call and
            // the conversion both succeed.
            Model.Processes.ProcessSummaryCollection result = new Model.Processes.ProcessSummaryCollection();
            DalsaTix.Core.Model.Processes.ProcessFilter coreFilter = null;

            try
            {
                // This is the same per-call factory pattern as above, disposed at the end of the
                // block even on failure.
                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    // Unlike the other methods here, a null filter is accepted. In that case
                    // coreFilter stays null and null is passed on to the core GetProcesses call,
                    // which decides what an unfiltered request returns.
                    if (filter != null)
                    {
                        coreFilter = filter.ConvertToCoreModel();
                        // ReturnResourceNames is forced to false after conversion, whatever the
                        // converted filter held, so requests through this SDK method never ask the
                        // core service for resource names.
                        coreFilter.ReturnResourceNames = false;
                    }

                    // The core reply is converted back into the SDK collection; the filter itself
                    // is not returned or kept.
                    DalsaTix.Core.Model.Processes.ProcessSummaryCollection processes = client.GetProcesses(sessionId, coreFilter);
                    result.ConvertFromCoreModel(processes);
                }
            }
            catch (Exception ex)
            {
                // Failures in the channel, the conversion or the core call are all rethrown as the
                // exception returned by the handler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets all process states in the system.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>A <see cref="Model.States.StateIdentityCollection"/> instance.</returns>
        public Model.States.StateIdentityCollection GetAllProcessStates(string sessionId)
        {
            // This method takes only the session identifier, so there is nothing to validate
            // before the channel is opened.
            Model.States.StateIdentityCollection result = new Model.States.StateIdentityCollection();

            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    // The core states collection is fetched in one call and converted whole into
                    // the SDK StateIdentityCollection.
                    DalsaTix.Core.Model.States.StateIdentityCollection processStates = client.GetAllProcessStates(sessionId);

                    result.ConvertFromCoreModel(processStates);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Deletes a skin.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        public void DeleteSkin(string sessionId, Model.Skins.SkinIdentity skinIdentity)
        {
            // The converted identity is declared outside the try but is only assigned and used
            // inside the using block.
            DalsaTix.Core.Model.Skins.SkinIdentity coreIdentity = null;
            try
            {
                // A null skin identity is rejected before any channel is opened, and the rejection
                // is turned into a fault by the catch.
                ArgumentValidator.ValidateForNotNull("skinIdenity", skinIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = skinIdentity.ConvertToCoreModel();
                    // The third argument is always false here. The method returns nothing, so
                    // success means only that no exception came back from the core call.
                    client.DeleteSkin(sessionId, coreIdentity, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets all the skins associated with the specified template/process.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A collection of <see cref="Model.Skins.SkinSummary2"/> instances.</returns>
        public Model.Skins.SkinSummary2Collection GetSkinsSummaryByTemplate(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The returned collection stays empty unless the core call and the conversion both
            // succeed.
            Model.Skins.SkinSummary2Collection result = new Model.Skins.SkinSummary2Collection();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;
            try
            {
                // A null process identity fails here, before the factory is created, and is
                // rethrown as a fault by the catch.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();
                    // The SDK method is backed by the core GetSkinSummary operation, which takes
                    // the converted process identity and returns SkinSummary2 items.
                    DalsaTix.Core.Model.Skins.SkinSummary2Collection skins = client.GetSkinSummary(sessionId, coreIdentity);
                    result.ConvertFromCoreModel(skins);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets all skin rule variables for the given <see cref="Model.Processes.ProcessIdentity"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A collection of <see cref="Model.Variables.VariableSummary"/> instances.</returns>
        public Model.Variables.VariableSummaryCollection GetSkinRuleVariables(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            Model.Variables.VariableSummaryCollection result = new Model.Variables.VariableSummaryCollection();
            // The converted identity is only assigned inside the using block, after validation has
            // passed.
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();
                    // The core skin rule variables are converted into the SDK
                    // VariableSummaryCollection created at the top of the method.
                    DalsaTix.Core.Model.Variables.VariableSummaryCollection variables = client.GetSkinRuleVariables(sessionId, coreIdentity);

                    result.ConvertFromCoreModel(variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Adds a skin to the system.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="skin">The skin.</param>
        /// <returns>A <see cref="Model.Skins.SkinIdentity"/> instance.</returns>
        public Model.Skins.SkinIdentity AddSkin(string sessionId, Model.Skins.Skin skin)
        {
            // An empty SkinIdentity is the default value; it is only returned after being filled
            // from the core reply.
            Model.Skins.SkinIdentity result = new Model.Skins.SkinIdentity();
            DalsaTix.Core.Model.Skins.Skin coreSkin = null;
            try
            {
                // A null skin is rejected before the channel is opened or any conversion starts.
                ArgumentValidator.ValidateForNotNull("skin", skin);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    // The whole SDK skin is converted to the core model before the data format and
                    // designer mode are worked out.
                    coreSkin = skin.ConvertToCoreModel();

                    // only in the json endpoints pass json format, in other endpoints we pass the default value of xml
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    // The endpoint check applies to the current request, so the same method sends
                    // Json when called through a JSON endpoint and Xml otherwise.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // Designer mode is read from the current web request rather than from the
                    // method arguments, so two calls with the same skin can reach the core service
                    // with different flags.
                    bool designerMode = DalsaTix.Integration.Common.Utilities.WebRequestHelper.GetDesignerMode();
                    // For a call through a JSON endpoint with designer mode on, the core call
                    // becomes AddSkin(sessionId, coreSkin, Json, true, true). The fourth argument
                    // is always true here.
                    DalsaTix.Core.Model.Skins.SkinIdentity skinIdentity = client.AddSkin(sessionId, coreSkin, dataFormat, true, designerMode);
                    // The identity the core service assigns to the new skin is copied into the SDK
                    // result.
                    result.ConvertFromCoreModel(skinIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the skin for the specified <see cref="Model.Skins.SkinIdentity"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>A <see cref="Model.Skins.Skin"/> instance.</returns>
        public Model.Skins.Skin GetSkin(string sessionId, Model.Skins.SkinIdentity skinIdentity)
        {
            // The empty Skin created here is what the caller receives when the core service finds
            // nothing.
            Model.Skins.Skin result = new Model.Skins.Skin();
            DalsaTix.Core.Model.Skins.SkinIdentity coreIdentity = null;

            try
            {
                // A null skin identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();

                    coreIdentity = skinIdentity.ConvertToCoreModel();
                    // The third argument to the core GetSkin is always true here.
                    DalsaTix.Core.Model.Skins.Skin foundSkin = client.GetSkin(sessionId, coreIdentity, true);
                    // If the core call returns null, the conversion is skipped and the caller gets
                    // the empty Skin from the top of the method instead of null or a fault.
                    if (foundSkin != null)
                    {
                        result.ConvertFromCoreModel(foundSkin);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the skin nodes associated with the specified <see cref="Model.Skins.SkinIdentity"/> instance.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>A collection of <see cref="Model.Nodes.SkinNode"/> instances.</returns>
        public Model.Nodes.SkinNodeCollection GetSkinNodes(string sessionId, Model.Processes.ProcessIdentity processIdentity, Model.Skins.SkinIdentity skinIdentity)
        {
            // The SDK node collection is returned only after it has been filled from the core
            // reply.
            Model.Nodes.SkinNodeCollection result = new Model.Nodes.SkinNodeCollection();

            DalsaTix.Core.Model.Skins.SkinIdentity coreIdentity = null;
            DalsaTix.Core.Model.Processes.ProcessIdentity procIden = null;
            try
            {
                // Both identities are checked before any channel is opened. Because the process
                // identity is checked first, a call with both arguments null reports the process
                // identity.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    // Both identities are converted separately, and the core call receives the
                    // process identity before the skin identity.
                    coreIdentity = skinIdentity.ConvertToCoreModel();
                    procIden = processIdentity.ConvertToCoreModel();

                    // The core service returns a SkinNodeEntityCollection, and this is mapped into
                    // the SDK SkinNodeCollection.
                    DalsaTix.Core.Model.Nodes.SkinNodeEntityCollection nodes = client.GetSkinNodes(sessionId, procIden, coreIdentity);

                    result.ConvertFromCoreModel(nodes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the skin variables.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>A collection of <see cref="Model.Variables.SkinVariable"/> instances.</returns>
        public Model.Variables.SkinVariableCollection GetSkinVariables(string sessionId, Model.Skins.SkinIdentity skinIdentity)
        {
            // The returned variable collection stays empty unless every step below succeeds.
            Model.Variables.SkinVariableCollection result = new Model.Variables.SkinVariableCollection();

            DalsaTix.Core.Model.Skins.SkinIdentity identity = null;

            try
            {
                // A null skin identity fails here and becomes a fault through the catch.
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    identity = skinIdentity.ConvertToCoreModel();

                    //// in the json endpoints we pass json format is xml format for svc and non svc endpoints
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    // The endpoint check is made per request; a JSON endpoint sends Json, and
                    // every other endpoint keeps the Xml default.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The chosen data format is passed to the core call alongside the converted
                    // identity.
                    DalsaTix.Core.Model.Variables.SkinVariableCollection skinVariables = client.GetSkinVariables(sessionId, identity, dataFormat);

                    result.ConvertFromCoreModel(skinVariables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process template for the specified <see cref="Model.Processes.ProcessIdentity"/> instance.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Processes.ProcessTemplate"/> instance.</returns>
        public Model.Processes.ProcessTemplate GetProcessTemplate(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The template returned to the caller is filled from the core reply.
            Model.Processes.ProcessTemplate result = new Model.Processes.ProcessTemplate();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;
            // A separate core identity is built here and sent to the core service in place of the
            // converted one.
            DalsaTix.Core.Model.Processes.ProcessIdentity procIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                    DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();

                    coreIdentity = processIdentity.ConvertToCoreModel();
                    // Only Id, Name and Version reach the core call. Id and Name come from the
                    // converted identity, and Version is copied straight from the SDK argument.
                    // Any other field the conversion sets is not passed on.
                    procIdentity.Id = coreIdentity.Id;
                    procIdentity.Name = coreIdentity.Name;
                    procIdentity.Version = processIdentity.Version;

                    // The core template is converted into the SDK ProcessTemplate created at the
                    // top of the method.
                    DalsaTix.Core.Model.Processes.ProcessTemplate template = client.GetProcessTemplate(sessionId, procIdentity);
                    result.ConvertFromCoreModel(template);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process nodes for the specified <see cref="Model.Processes.ProcessIdentity"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A collection of <see cref="Model.Nodes.NodeSummary"/> instances.</returns>
        public Model.Nodes.NodeSummaryCollection GetProcessNodes(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The node collection stays empty unless the core call and conversion succeed.
            Model.Nodes.NodeSummaryCollection result = new Model.Nodes.NodeSummaryCollection();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // This method also requires a non-empty Id. For example, an identity whose Id is
                // "" passes the null check but fails here, before any channel is opened, and is
                // rethrown as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();

                    // The core node summaries are converted into the SDK collection created at the
                    // top of the method.
                    DalsaTix.Core.Model.Nodes.NodeSummaryCollection nodes = client.GetProcessNodes(sessionId, coreIdentity);
                    result.ConvertFromCoreModel(nodes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process summary for the specified <see cref="Model.Processes.ProcessIdentity"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Processes.ProcessSummary"/> instance.</returns>
        public Model.Processes.ProcessSummary GetProcessSummary(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The summary returned is the one filled from the core reply.
            Model.Processes.ProcessSummary result = new Model.Processes.ProcessSummary();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();

                    // This uses the core GetProcessSummary operation, which is the same one
                    // GetProcessSummary2 calls.
                    DalsaTix.Core.Model.Processes.ProcessSummary process = client.GetProcessSummary(sessionId, coreIdentity);
                    result.ConvertFromCoreModel(process);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process summary for the specified <see cref="Model.Processes.ProcessIdentity"/> using GetProcessSummary from core.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Processes.ProcessSummary4"/> instance.</returns>
        public Model.Processes.ProcessSummary4 GetProcessSummary2(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The result is a ProcessSummary4, but it is filled through a ProcessSummary3 view
            // below.
            Model.Processes.ProcessSummary4 result = new Model.Processes.ProcessSummary4();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();

                    // The core reply is the same ProcessSummary that GetProcessSummary uses. The
                    // cast on the next line makes the compiler bind the ConvertFromCoreModel
                    // defined for ProcessSummary3, and the ProcessSummary4 fields it fills depend
                    // on that conversion.
                    DalsaTix.Core.Model.Processes.ProcessSummary process = client.GetProcessSummary(sessionId, coreIdentity);
                    ((Model.Processes.ProcessSummary3)result).ConvertFromCoreModel(process);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process summary for the specified <see cref="Model.Processes.ProcessIdentity"/> using GetProcessSummaryForSkillLevel from core.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Processes.ProcessSummary"/> instance.</returns>
        public Model.Processes.ProcessSummary GetProcessSummaryForSkillLevel(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The summary returned is filled from the skill-level variant of the core summary
            // call.
            Model.Processes.ProcessSummary result = new Model.Processes.ProcessSummary();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();

                    // The core GetProcessSummaryForSkillLevel operation is used here in place of
                    // GetProcessSummary, but its reply is converted the same way.
                    DalsaTix.Core.Model.Processes.ProcessSummary process = client.GetProcessSummaryForSkillLevel(sessionId, coreIdentity);
                    result.ConvertFromCoreModel(process);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the process variables.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Variables.VariableCollection"/> instance.</returns>
        public Model.Variables.VariableCollection GetProcessVariables(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The variable collection stays empty unless every step succeeds.
            Model.Variables.VariableCollection result = new Model.Variables.VariableCollection();
            DalsaTix.Core.Model.Processes.ProcessIdentity coreIdentity = null;

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                        DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    coreIdentity = processIdentity.ConvertToCoreModel();

                    //// in the json endpoints we pass json format is xml format for svc and non svc endpoints
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    // The data format is chosen per request, Json for a JSON endpoint and Xml
                    // otherwise, and is sent to the core call below.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The core variables are fetched in the chosen format and converted into the
                    // SDK VariableCollection.
                    DalsaTix.Core.Model.Variables.VariableCollection variables = client.GetProcessVariables(sessionId, coreIdentity, dataFormat);

                    result.ConvertFromCoreModel(variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the viewer data for a process.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The viewer data.</returns>
        public Model.Processes.ProcessViewerData GetProcessViewerData(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The viewer data object is returned only after it is filled from the core reply.
            Model.Processes.ProcessViewerData viewerData = new Model.Processes.ProcessViewerData();

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // The var here holds the same kind of core process service channel factory used by
                // the other methods, and it is disposed the same way.
                using (var channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();

                    var coreIdentity = processIdentity.ConvertToCoreModel();

                    // This method chooses the data format in the same way as the others: Xml by
                    // default, and Json when the current request came through a JSON endpoint.
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The core viewer data is fetched in the chosen format and converted into the
                    // SDK object.
                    DalsaTix.Core.Model.Processes.ProcessViewerData coreData = client.GetProcessViewerData(sessionId, coreIdentity, dataFormat);
                    viewerData.ConvertFromCoreModel(coreData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return viewerData;
        }

        /// <summary>
        /// Returns a <see cref="Model.Processes.ProcessInitialization"/> instance for the specified process identity.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A <see cref="Model.Processes.ProcessInitialization"/> instance.</returns>
        public Model.Processes.ProcessInitialization GetProcessInitialization(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            // The initialization object is returned only after it is filled from the core reply.
            Model.Processes.ProcessInitialization procInitialization = new Model.Processes.ProcessInitialization();
            DalsaTix.Core.Model.Processes.ProcessIdentity procIdentity = null;

            try
            {
                // A null process identity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                    DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    procIdentity = processIdentity.ConvertToCoreModel();

                    //// in the json endpoints we pass json format is xml format for svc and non svc endpoints
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The converted identity and the per-request data format go to the core
                    // GetProcessInitialization operation.
                    DalsaTix.Core.Model.Processes.ProcessInitialization coreProcInit = client.GetProcessInitialization(sessionId, procIdentity, dataFormat);

                    procInitialization.ConvertFromCoreModel(coreProcInit);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return procInitialization;
        }

        /// <summary>
        /// Returns a <see cref="Model.Processes.ProcessInitialization"/> instance for the specified process identity.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="initializationOptions">The options.</param>
        /// <returns>A <see cref="Model.Processes.ProcessInitialization"/> instance.</returns>
        public Model.Processes.ProcessInitialization GetProcessInitialization2(string sessionId, Model.Processes.ProcessIdentity processIdentity, Model.Processes.ProcessInitializationOptions initializationOptions)
        {
            // The initialization object returned is filled from the core GetProcessInitialization2
            // reply.
            Model.Processes.ProcessInitialization procInitialization = new Model.Processes.ProcessInitialization();
            DalsaTix.Core.Model.Processes.ProcessIdentity procIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Both the identity and the options must be non-null, and they are checked in that
                // order before any channel is opened.
                ArgumentValidator.ValidateForNotNull("initializationOptions", initializationOptions);

                using (CoreServiceChannelFactory<IProcessService> channelFactory =
                    DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService client = channelFactory.CreateChannel();
                    procIdentity = processIdentity.ConvertToCoreModel();
                    // The options are converted to the core model alongside the identity, so both
                    // conversions happen inside the using block.
                    var coreOptions = initializationOptions.ConvertToCoreModel();

                    //// in the json endpoints we pass json format is xml format for svc and non svc endpoints
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The core call receives the converted identity and options, the per-request
                    // data format, and a fifth argument that is always false here.
                    DalsaTix.Core.Model.Processes.ProcessInitialization coreProcInit = client.GetProcessInitialization2(sessionId, procIdentity, coreOptions, dataFormat, false);

                    procInitialization.ConvertFromCoreModel(coreProcInit);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return procInitialization;
        }
    }
}
