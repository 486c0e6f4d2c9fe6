/*
 * Forwards server-level requests from the SDK to the core services: server and session variables,
 * note types, .NET and web service references, CLR component inspection, product version data and
 * thread pools. Each method has the same shape. It checks its arguments, creates a fresh channel
 * factory for the matching core contract, converts SDK model objects with ConvertToCoreModel and
 * calls the core operation. Where there is a result, it fills a new SDK object with
 * ConvertFromCoreModel. No state is shared between calls, and each factory lives only inside one
 * using block. Any exception, from the argument checks to the remote call, is caught and replaced
 * by the object ExceptionHandler.ProcessExceptionAsFault returns, which is then thrown.
 */
using System;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Component;
using Agility.Sdk.Model.References.DotNet;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Processes;

using CoreServicesCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The concrete implementation of the IServerService contract
    /// that exposes server services.
    /// </summary>
    public partial class ServerService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IServerService
    {
        /// <see cref="IServerService.UpdateServerVariables"/>.
        public void UpdateServerVariables(string sessionId, VariableValue2Collection updatedVariables)
        {
            // The argument checks sit inside the try so that any exception they throw takes the
            // same fault-conversion path as a failure of the remote call.
            try
            {
                // Only the collection reference is checked here; its elements are handed to
                // ConvertToCoreModel as they are.
                ArgumentValidator.ValidateForNotNull("variables", updatedVariables);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The channel comes from a factory created for this call alone, and the using
                    // block disposes that factory whether the core call returns or throws, so
                    // every call builds its own.
                    IServerService service = channelFactory.CreateChannel();

                    // The core operation takes core model objects, so a separate core collection
                    // is built instead of passing the SDK collection through.
                    DalsaTix.Core.Model.Variables.VariableValueCollection coreUpdatedVariables = new DalsaTix.Core.Model.Variables.VariableValueCollection();
                    foreach (VariableValue2 webVariableValue in updatedVariables)
                    {
                        // Values are converted in the order the SDK collection enumerates them; an
                        // empty input gives an empty core collection, which is still sent to the
                        // core server.
                        coreUpdatedVariables.Add(webVariableValue.ConvertToCoreModel());
                    }

                    // One core call carries the whole batch; no per-variable call is made from
                    // here.
                    service.UpdateServerVariables(sessionId, coreUpdatedVariables);
                }
            }
            catch (Exception e)
            {
                // This catch always throws, so callers never receive a partly filled result; the
                // caught exception is replaced by whatever ProcessExceptionAsFault returns for it.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.AddServerVariable"/>.
        public void AddServerVariable(string sessionId, VariableSummary variableSummary)
        {
            try
            {
                // Only the summary reference is checked; the values inside it are left for the
                // core server to judge.
                ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    // The core operation receives the converted core-model summary, not the SDK
                    // object itself.
                    DalsaTix.Core.Model.Variables.VariableSummary coreVariableSummary = variableSummary.ConvertToCoreModel();

                    service.AddServerVariable(sessionId, coreVariableSummary);
                }

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.DeleteServerVariable"/>.
        public void DeleteServerVariable(string sessionId, VariableSummary variableSummary)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    // Deletion is requested with the full converted summary rather than with a
                    // separate identity object.
                    DalsaTix.Core.Model.Variables.VariableSummary coreVariableSummary = variableSummary.ConvertToCoreModel();

                    service.DeleteServerVariable(sessionId, coreVariableSummary);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.AddNoteType"/>.
        public void AddNoteType(string sessionId, NoteType noteType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("noteType", noteType);
                // Besides the object being non-null, its Description must be a non-empty string;
                // these are the only checks made before the note type is sent.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Description", noteType.Description);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    // Note types go through the core job service contract, not the core server
                    // contract used by the variable methods above.
                    IJobService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Server.NoteType coreNoteType = noteType.ConvertToCoreModel();
                    service.AddNoteType(sessionId, coreNoteType);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.InterrogateDotNetComponent"/>.
        public DotNetComponent InterrogateDotNetComponent(string sessionId, DotNetComponentIdentity componentIdentity)
        {
            // The result object is created before the try, and because the catch always rethrows
            // it is returned only after a successful core round trip.
            DotNetComponent DotNetComponent = new DotNetComponent();

            try
            {
                ArgumentValidator.ValidateForNotNull("componentIdentity", componentIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IDotNetIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Component.ClrComponent coreComponentIdentity = componentIdentity.ConvertToCoreModel();
                    // The variable holding the converted input is reused for the core service's
                    // answer, so from this line on it holds the interrogated component, not the
                    // request.
                    coreComponentIdentity = service.InterrogateClrComponent(sessionId, coreComponentIdentity);
                    // The returned core component is read into the new SDK object; unlike several
                    // methods further down, there is no null check on the core result first.
                    DotNetComponent.ConvertFromCoreModel(coreComponentIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return DotNetComponent;
        }

        /// <see cref="IServerService.InterrogateDotNetMethod"/>.
        public DotNetMethod InterrogateDotNetMethod(string sessionId, DotNetMethodIdentity dotNetMethodIdentity)
        {
            DotNetMethod dotNetMethod = new DotNetMethod();

            try
            {
                ArgumentValidator.ValidateForNotNull("dotNetMethodIdentity", dotNetMethodIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IDotNetIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Component.ClrComponentMethod coreMethodIdentity = dotNetMethodIdentity.ConvertToCoreModel();
                    // Same round trip as component interrogation, but at method level: a
                    // ClrComponentMethod goes out and the returned one replaces it in the same
                    // variable.
                    coreMethodIdentity = service.InterrogateClrComponentMethod(sessionId, coreMethodIdentity);
                    dotNetMethod.ConvertFromCoreModel(coreMethodIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return dotNetMethod;
        }

        /// <see cref="IServerService.VerifyDotNetComponent"/>.
        public DotNetComponent VerifyDotNetComponent(string sessionId, DotNetComponentIdentity componentIdentity)
        {
            // Takes the same input and output types as InterrogateDotNetComponent and differs only
            // in the core operation that is called.
            DotNetComponent component = new DotNetComponent();
            try
            {
                ArgumentValidator.ValidateForNotNull("componentIdentity", componentIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IDotNetIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Component.ClrComponent coreComponentIdentity = componentIdentity.ConvertToCoreModel();
                    // The verified component returned by the core service replaces the converted
                    // request before it is read into the SDK object.
                    coreComponentIdentity = service.VerifyClrRComponent(sessionId, coreComponentIdentity);
                    component.ConvertFromCoreModel(coreComponentIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return component;
        }

        /// <see cref="IServerService.GetDotNetComponentClasses"/>
        public StringCollection GetDotNetComponentClasses(string sessionId, DotNetComponentIdentity dotNetComponentIdentity)
        {
            // Starts empty, so a null answer from the core service leaves the caller with an empty
            // collection rather than null.
            StringCollection classNames = new StringCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("dotNetComponentIdentity", dotNetComponentIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IDotNetIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Component.ClrComponent componentIdentity = dotNetComponentIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.StringCollection coreStringCollection = service.GetClrComponentClasses(sessionId, componentIdentity);
                    // With no collection returned, the copy loop is skipped and classNames stays
                    // empty.
                    if (coreStringCollection != null)
                    {
                        // Names are copied one at a time in the order the core collection
                        // enumerates them; duplicates and empty strings are kept as they are.
                        foreach (string s in coreStringCollection)
                        {
                            classNames.Add(s);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return classNames;
        }

        /// <see cref="IServerService.GetDotNetReferences"/>.
        public DotNetReferenceCollection GetDotNetReferences(string sessionId, DotNetReferenceFilter dotNetReferenceFilter)
        {
            // No argument check is made in this method, because a null filter is allowed and
            // handled below.
            DotNetReferenceCollection referenceCollection = new DotNetReferenceCollection();

            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.DotNet.DotNetReferenceFilter coreDotNetReferenceFilter = null;
                    // A null filter is replaced by a default-constructed one, so
                    // ConvertToCoreModel always has an instance to work on and the core call never
                    // receives a null filter from this method.
                    if (dotNetReferenceFilter == null)
                    {
                        dotNetReferenceFilter = new DotNetReferenceFilter();
                    }
                    coreDotNetReferenceFilter = dotNetReferenceFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.References.DotNet.DotNetReferenceCollection coreCollection = service.GetDotNetReferences(sessionId, coreDotNetReferenceFilter);
                    // The core collection is converted without a null check, unlike the web
                    // service listing further down.
                    referenceCollection.ConvertFromCoreModel(coreCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return referenceCollection;
        }

        /// <see cref="IServerService.InterrogateDotNetClass"/>.
        public DotNetClass InterrogateDotNetClass(string sessionId, DotNetClassIdentity dotNetClassIdentity)
        {
            DotNetClass dotNetClass = new DotNetClass();

            try
            {
                ArgumentValidator.ValidateForNotNull("dotNetClassIdentity", dotNetClassIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IDotNetIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService service = channelFactory.CreateChannel();

                    // Class interrogation uses its own DotNetClassIdentity and DotNetClass core
                    // types rather than the ClrComponent type used for whole components.
                    DalsaTix.Core.Model.Component.DotNetClassIdentity coreClassIdentity = dotNetClassIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Component.DotNetClass coreClass = service.InterrogateDotNetClass(sessionId, coreClassIdentity);
                    dotNetClass.ConvertFromCoreModel(coreClass);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return dotNetClass;
        }

        /// <see cref="IServerService.IsServerVariableInUse"/>.
        public bool IsServerVariableInUse(string sessionId, VariableIdentity variableIdentity)
        {
            // Starts as false, but this default is never returned after a failure, since the catch
            // rethrows; the value returned is always the core server's answer.
            bool variableInUse = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                // Besides the identity object, its Id must be a non-empty string; no other field
                // of the identity is checked here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variable Id ", variableIdentity.Id);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Variables.VariableIdentity coreIdentity = variableIdentity.ConvertToCoreModel();
                    // The answer is taken straight from the core server with no further logic
                    // applied to it.
                    variableInUse = service.IsServerVariableInUse(sessionId, coreIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return variableInUse;
        }

        /// <see cref="IServerService.GetServerVariableAssociations"/>.
        public VariableAssociationCollection GetServerVariableAssociations(string sessionId, VariableIdentity variableIdentity)
        {
            VariableAssociationCollection variableAssociations = new VariableAssociationCollection();

            try
            {
                // Unlike IsServerVariableInUse, only the identity object is checked here, not its
                // Id, so an empty Id reaches the core server.
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Variables.VariableIdentity coreVariableIdentity = variableIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Variables.VariableAssociationCollection coreVariableAssociations = service.GetServerVariableAssociations(sessionId, coreVariableIdentity);

                    // The core association collection is converted without a null check before
                    // being returned.
                    variableAssociations.ConvertFromCoreModel(coreVariableAssociations);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return variableAssociations;
        }

        /// <see cref="IServerService.GetSessionVariableAssociations"/>.
        public SessionVariableAssociationCollection GetSessionVariableAssociations(string sessionId, SessionVariableIdentity sessionVariableIdentity)
        {
            SessionVariableAssociationCollection sessionVariableAssociations = new SessionVariableAssociationCollection();

            try
            {
                // The flow mirrors GetServerVariableAssociations but with session variable
                // identity and association types and their own core operation.
                ArgumentValidator.ValidateForNotNull("sessionVariableIdentity", sessionVariableIdentity);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Variables.SessionVariableIdentity coreSessionVariableIdentity = sessionVariableIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Variables.SessionVariableAssociationCollection coreSessionVariableAssociations = service.GetSessionVariableAssociations(sessionId, coreSessionVariableIdentity);

                    // As with server variable associations, the core result is converted without a
                    // null check.
                    sessionVariableAssociations.ConvertFromCoreModel(coreSessionVariableAssociations);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return sessionVariableAssociations;
        }

        /// <see cref="IServerService.GetDotNetReference"/>.
        public DotNetReference GetDotNetReference(string sessionId, DotNetReferenceIdentity referenceIdentity)
        {
            DotNetReference reference = new DotNetReference();

            try
            {
                // A single .NET reference is looked up by identity through the core server
                // contract rather than the .NET integration contract used for interrogation.
                ArgumentValidator.ValidateForNotNull("referenceIdentity", referenceIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity coreId = referenceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.References.DotNet.DotNetReference coreReference = service.GetDotNetReference(sessionId, coreId);
                    // The core reference is converted without a null check on it.
                    reference.ConvertFromCoreModel(coreReference);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return reference;
        }

        /// <see cref="IServerService.AddWebServiceReference"/>.
        public void AddWebServiceReference(string sessionId, WebServiceReference webServiceReference)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceReference", webServiceReference);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IWebServiceIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreWebServiceIntegrationServiceChannelFactory())
                {
                    // Adding, updating and fetching a single web service reference use the core
                    // web service integration contract, while deleting and listing go through the
                    // core server contract.
                    IWebServiceIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.WebServices.WebService coreWebService = webServiceReference.ConvertToCoreModel();

                    service.AddWebServiceReference(sessionId, coreWebService);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.UpdateWebServiceReference"/>.
        public void UpdateWebServiceReference(string sessionId, WebServiceReference webServiceReference, bool regenerateProxy)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceReference", webServiceReference);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IWebServiceIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreWebServiceIntegrationServiceChannelFactory())
                {
                    IWebServiceIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.WebServices.WebService coreWebService = webServiceReference.ConvertToCoreModel();

                    // The flag picks between two core operations on the same converted reference:
                    // true calls UpdateWebServiceReference, false calls EditWebServiceReference.
                    if (regenerateProxy)
                    {
                        service.UpdateWebServiceReference(sessionId, coreWebService);
                    }
                    else
                    {
                        service.EditWebServiceReference(sessionId, coreWebService);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.DeleteWebServiceReference"/>.
        public void DeleteWebServiceReference(string sessionId, WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceReferenceIdentity", webServiceReferenceIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Deletion is routed through the core server factory and its
                    // DeleteWebServiceIdentity operation, unlike adding or updating.
                    IServerService service = channelFactory.CreateChannel();

                    // Only the identity is converted and sent; no other reference details are
                    // needed for the delete call.
                    DalsaTix.Core.Model.References.WebServices.WebServiceIdentity coreWebServiceIdentity = webServiceReferenceIdentity.ConvertToCoreModel();

                    service.DeleteWebServiceIdentity(sessionId, coreWebServiceIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.GetWebServiceReference"/>.
        public WebServiceReference GetWebServiceReference(string sessionId, WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            // Stays empty when the core service returns null, so the caller receives an empty
            // reference object rather than null.
            WebServiceReference webServiceReference = new WebServiceReference();

            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceReferenceIdentity", webServiceReferenceIdentity);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IWebServiceIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreWebServiceIntegrationServiceChannelFactory())
                {
                    IWebServiceIntegrationService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.WebServices.WebServiceIdentity coreId = webServiceReferenceIdentity.ConvertToCoreModel();
                    // The two boolean arguments are fixed here, so callers of this method cannot
                    // choose other values for them.
                    DalsaTix.Core.Model.References.WebServices.WebService coreReference = service.GetWebServiceReference(sessionId, coreId, false, true);
                    if (coreReference != null)
                    {
                        webServiceReference.ConvertFromCoreModel(coreReference);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return webServiceReference;
        }

        /// <see cref="IServerService.GetWebServiceReferences" />.
        public WebServiceReferenceCollection GetWebServiceReferences(string sessionId, WebServiceReferenceFilter webServiceReferenceFilter)
        {
            WebServiceReferenceCollection webReferenceCollection = new WebServiceReferenceCollection();

            // Declared outside the try and left null when no SDK filter is given, so in that case
            // the core call receives a null filter; GetDotNetReferences instead substitutes a
            // default filter.
            DalsaTix.Core.Model.References.WebServices.WebServiceReferenceFilter webServiceReferenceFilterCore = null;

            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    if (webServiceReferenceFilter != null)
                    {
                        webServiceReferenceFilterCore = webServiceReferenceFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.References.WebServices.WebServiceCollection coreReferenceCollection = service.GetWebServiceReferences(sessionId, webServiceReferenceFilterCore);
                    // A null core collection leaves webReferenceCollection empty instead of making
                    // the method return null.
                    if (coreReferenceCollection != null)
                    {
                        webReferenceCollection.ConvertFromCoreModel(coreReferenceCollection);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return webReferenceCollection;
        }

        /// <see cref="IServerService.AddDotNetReference"/>.
        public void AddDotNetReference(string sessionId, DotNetReference dotNetReference)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dotNetReference", dotNetReference);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.DotNet.DotNetReference coreReference = dotNetReference.ConvertToCoreModel();

                    // The third argument is always true from this method; UpdateDotNetReference is
                    // the path where a caller-supplied flag reaches the core server.
                    service.AddDotNetReference(sessionId, coreReference, true);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.UpdateDotNetReference"/>.
        public void UpdateDotNetReference(string sessionId, DotNetReference reference, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dotNetReference", reference);

                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.References.DotNet.DotNetReference coreReference = reference.ConvertToCoreModel();

                    // The caller's overwrite flag is forwarded unchanged to
                    // ModifyDotNetReferences, the core operation behind updates.
                    service.ModifyDotNetReferences(sessionId, coreReference, overwrite);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.GetProductDatabaseVersion"/>
        public string GetProductDatabaseVersion(string sessionId)
        {
            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();
                    // Returns from inside the using block; the factory is still disposed before
                    // control leaves the method, and the string is passed back exactly as the core
                    // server gives it, including null.
                    return service.GetProductDatabaseVersion(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <see cref="IServerService.GetProductVersionDetails"/>
        public ProductVersionDetails GetProductVersionDetails(string sessionId)
        {
            // Created up front so that a null core result yields a default ProductVersionDetails
            // object rather than null.
            ProductVersionDetails productVersionDetails = new ProductVersionDetails();
            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Server.ProductVersionDetails productVersionDetailsCore = service.GetProductVersionDetails(sessionId);
                    // Conversion runs only for a non-null core result; otherwise the default
                    // object above is returned.
                    if (productVersionDetailsCore != null)
                    {
                        productVersionDetails.ConvertFromCoreModel(productVersionDetailsCore);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return productVersionDetails;
        }

        /// <see cref="IServerService.GetThreadPools"/>
        public ThreadPoolCollection GetThreadPools(string sessionId)
        {
            // An empty collection is returned when the core server answers with null.
            ThreadPoolCollection threadPools = new ThreadPoolCollection();
            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Processes.ThreadPoolCollection coreThreadPools = service.GetThreadPools(sessionId);
                    if (coreThreadPools != null)
                    {
                        threadPools.ConvertFromCoreModel(coreThreadPools);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return threadPools;
        }

        /// <see cref="IServerService.GetThreadPoolsOfType"/>
        public ThreadPoolCollection GetThreadPoolsOfType(string sessionId, short threadPoolType)
        {
            ThreadPoolCollection threadPools = new ThreadPoolCollection();
            try
            {
                // The session will be validated during final Core Server call
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channelFactory.CreateChannel();

                    // The short is cast to the core ThreadPoolType enumeration with no check
                    // against its named members; for example, 0 arrives as the enumeration value
                    // whose underlying number is 0.
                    DalsaTix.Core.Model.Processes.ThreadPoolCollection coreThreadPools = service.GetThreadPoolsOfType(sessionId, (DalsaTix.Core.Model.Enumerations.ThreadPoolType)threadPoolType);
                    if (coreThreadPools != null)
                    {
                        threadPools.ConvertFromCoreModel(coreThreadPools);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            // As in GetThreadPools, this is empty when the core server sent null.
            return threadPools;
        }
    }
}
