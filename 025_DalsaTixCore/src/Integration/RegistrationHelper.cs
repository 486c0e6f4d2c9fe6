/*
 * Registers and removes a Dynamics CRM event-handler plugin's processing steps and their images in
 * one or more organizations. The XML overloads deserialize an AssemblyRegistration and pass it on.
 * RegisterStep, UnregisterStep and UnRegisterEvent build one AssemblyRegistration per organization
 * and pass it on. The assembly and handler type for those registrations are chosen from the
 * server's major version, which GetCrmInstalledVersion returns. Register and
 * Unregister(AssemblyRegistration) then ask the plugin and step helpers for the plugin's id and
 * its steps, and create, update or delete each one. The errors collection and Result are instance
 * state that these calls reset and overwrite. RegisterStep and UnregisterStep also need the
 * CrmDetails given to the constructor.
 */
namespace DalsaTix.Core.Integration
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.Xml;
    using System.Xml.XPath;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Common.Validation;
    using DynamicCrm;
    using Microsoft.Crm.Sdk.Messages;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Client;
    using Microsoft.Xrm.Sdk.Discovery;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Integration.Model;

    #endregion//Using Directives

    /// <summary>
    /// A class used to unregister a plugin from dynamics crm
    /// </summary>
    public class RegistrationHelper
    {
        private const string ServerName = "Server Name / IP";
        private const string Domain = "Domain";
        private const string UserName = "Username";
        private const string Password = "Password";
        private const string OrganisationName = "Organization";
        private const string Port = "Port";
        private const string Scheme = "Scheme";
        private const string IsSecureText = "Is Secure";

        /// <summary>
        /// Messages gathered during the latest run. The collection is replaced at the start of
        /// Register(AssemblyRegistration), Unregister(AssemblyRegistration) and RegisterStep, and
        /// helpers called while unregistering are passed it to add to. It stays null until one of
        /// those methods has run.
        /// </summary>
        private Collection<string> errors;

        /// <summary>
        /// The assembly helper class
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Provided by Microsoft")]
        private AssemblyHelper AssemblyHelper
        {
            get
            {
                return this._assemblyHelper;
            }
        }

        /// <summary>
        /// The plugin helper class
        /// </summary>
        private PluginHelper PluginHelper
        {
            get
            {
                return this._pluginHelper;
            }
        }

        /// <summary>
        /// Returns the StepHelper created with this instance; every step lookup, registration,
        /// update, removal and solution addition in this class goes through it.
        /// </summary>
        private StepHelper StepHelper
        {
            get
            {
                return this._stepHelper;
            }
        }

        /// <summary>
        /// Returns the ImageHelper created with this instance; it handles image registration,
        /// updates and removal, and supplies the message property name for new images.
        /// </summary>
        private ImageHelper ImageHelper
        {
            get
            {
                return this._imageHelper;
            }
        }

        /// <summary>
        /// The assembly helper class object
        /// </summary>
        private AssemblyHelper _assemblyHelper = new AssemblyHelper();

        /// <summary>
        /// The plugin helper class object
        /// </summary>
        private PluginHelper _pluginHelper = new PluginHelper();

        /// <summary>
        /// The step helper class object
        /// </summary>
        private StepHelper _stepHelper = new StepHelper();

        /// <summary>
        /// The image helper class object
        /// </summary>
        private ImageHelper _imageHelper = new ImageHelper();

        /// <summary>
        /// The result to determine whether the operation is successful or not
        /// </summary>
        private bool _result;

        /// <summary>
        /// The result to determine whether the operation is successful or not
        /// </summary>
        private bool Result
        {
            // Holds the outcome of the most recent helper call in the register and unregister
            // loops. After a loop it reflects only the last step, image or secure configuration
            // handled.
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// Server address, domain and credentials read by RegisterStep and UnregisterStep; only the
        /// constructor taking CrmDetails sets it.
        /// </summary>
        private CrmDetails crmDetails;

        /// <summary>
        /// Leaves crmDetails null, so RegisterStep and UnregisterStep cannot run on an instance
        /// made this way. The XML overloads, the AssemblyRegistration overloads and UnRegisterEvent
        /// do not read the field.
        /// </summary>
        public RegistrationHelper()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RegistrationHelper class
        /// </summary>
        /// <param name="details"></param>
        public RegistrationHelper(CrmDetails details)
            : this()
        {
            crmDetails = details;
        }

        /// <summary>
        /// Gets or sets the assembly registration instance
        /// </summary>
        public AssemblyRegistration AssemblyRegistration
        {
            // Each XML overload overwrites this with the deserialized document before passing it
            // on; no other method reads or sets it.
            get;
            set;
        }

        public Collection<string> Errors
        {
            // Returns the field itself, not a copy. A later run replaces the field, so a reference
            // taken earlier keeps only the older messages.
            get { return errors; }
        }

        /// <summary>
        /// The Xml registration
        /// </summary>
        /// <param name="assemblyRegistrationXml">The Xml registration</param>
        /// <returns>All the parse information execution result</returns>
        public bool Register(IXPathNavigable assemblyRegistrationXml)
        {
            // The XML becomes an AssemblyRegistration, is stored in the AssemblyRegistration
            // property, and is registered by the overload below with the default crmVersion of 0.
            // A CRM service fault has its message recorded in Errors and is rethrown unchanged.
            try
            {
                // Deserialize assembly registration XML
                var serializer = new SerializeDeserialize();
                AssemblyRegistration = (AssemblyRegistration) serializer.DeserializeXml(assemblyRegistrationXml, typeof (AssemblyRegistration));
                return Register(AssemblyRegistration);
            }
            catch (FaultException<OrganizationServiceFault> exception)
            {
                errors.Add(exception.Message);
                throw;
            }
        }

        /// <summary>
        /// The Unregister process method
        /// </summary>
        /// <param name="assemblyRegistrationXml">The Xml registration</param>
        /// <returns>Returns success if unregistration has been successful</returns>
        public bool Unregister(IXPathNavigable assemblyRegistrationXml)
        {
            // Works like the XML Register, but calls Unregister. With the default crmVersion of 0,
            // the pre-365 handler type name is used when the plugin is looked up.
            try
            {
                // Deserialize assembly File Path in XML
                var serializer = new SerializeDeserialize();
                AssemblyRegistration = (AssemblyRegistration) serializer.DeserializeXml(assemblyRegistrationXml, typeof (AssemblyRegistration));
                return Unregister(AssemblyRegistration);
            }
            catch (FaultException<OrganizationServiceFault> exception)
            {
                this.errors.Add(exception.Message);
                throw;
            }
        }

        /// <summary>
        /// The Register process method
        /// </summary>
        /// <param name="registrationCollection">The registration collection</param>
        /// <returns>Returns success if registration has been successful</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Cant reduce complexity without disrupting the flow.")]
        public bool Register(AssemblyRegistration registrationCollection, int crmVersion = 0)
        {
            // Only Registrations[0] and its Plugins[0] are used; further registrations or plugins
            // are ignored, and an empty list throws when indexed.
            ArgumentValidator.ValidateForNotNull("registrationCollection", registrationCollection);

            // A fresh collection here drops messages from any earlier run on this instance.
            errors = new Collection<string>();
            Result = false;

            // Create XrmPlugin
            var plugin = new XrmPlugin();

            // crmVersion 0, the default, counts as pre-365. Example: 9 selects the Dynamics365Crm
            // handler type, while 8 selects the DynamicsCrm one.
            if (IsDynamicsCrm365(crmVersion))
            {
                plugin.TypeName = "DalsaTix.Integration.Dynamics365Crm.DynamicsCrmIntegrationEventHandler";
            }
            else
            {
                plugin.TypeName = "DalsaTix.Integration.DynamicsCrm.DynamicsCrmIntegrationEventHandler";
            }

            // When called from RegisterStep, this is the handler type name that
            // GetCrmAssemblyPathEventHandler wrote into the plugin.
            plugin.Name = registrationCollection.Registrations[0].Plugins[0].PluginName;

            // get plugin Id
            var xrmplugin = PluginHelper.GetRegistrationPluginId(plugin.Name, registrationCollection.XrmServerDetails);
            // The lookup gives the plugin's id and whether it already exists. The id string
            // doubles as FriendlyName, so each plugin gets a distinct friendly name.
            plugin.PluginId = xrmplugin.ItemId;
            plugin.FriendlyName = xrmplugin.ItemId.ToString(); // to make it unique
            plugin.Exists = xrmplugin.Exists;

            // Get plugin steps to do
            plugin = StepHelper.GetPluginSteps(registrationCollection.XrmServerDetails, registrationCollection.Registrations[0].Plugins[0], plugin, plugin.Name, xrmplugin);

            // Register steps
            foreach (var step in plugin.Steps)
            {
                // Steps already in CRM are updated in place, and new ones are registered with the
                // returned id stored on the step. Either way, the step is then added to the
                // solution of Registrations[0].
                if (step.Exists)
                {
                    this.Result = this.StepHelper.UpdateStep(registrationCollection.XrmServerDetails, step);
                    // For CRM solution which needs to be non-managed
                    this.StepHelper.AddStepToSolution(registrationCollection, registrationCollection.Registrations[0], step);
                }
                else
                {
                    step.StepId = this.StepHelper.RegisterStep(registrationCollection.XrmServerDetails, step);
                    // For CRM solution which needs to be non-managed
                    this.StepHelper.AddStepToSolution(registrationCollection, registrationCollection.Registrations[0], step);

                    // A newly registered step sets Result to true without a helper outcome,
                    // whereas an update stores what UpdateStep returns.
                    this.Result = true;
                }

                // Register step images
                if (step.Images.Count != 0)
                {
                    // Images are handled after their step's update or registration call has
                    // returned. Existing images are updated; new ones are registered and keep the
                    // returned id.
                    foreach (var image in step.Images)
                    {
                        if (image.Exists)
                        {
                            this.Result = this.ImageHelper.UpdateImage(registrationCollection.XrmServerDetails, image);
                        }
                        else
                        {
                            image.ImageId = this.ImageHelper.RegisterImage(registrationCollection.XrmServerDetails, image);
                        }
                    }
                }
            }

            // Returns true whenever the loop finishes. The Result values set above do not change
            // this, so failures reach the caller only as exceptions thrown by the helpers.
            return true;
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un",
            Justification = "Should be ok with casing")]
        public void UnregisterStep(IntegrationEvent integrationEvent, IntegrationSite site)
        {
            // Both arguments are checked, but the connection and credentials come from the
            // crmDetails field set by the constructor.
            ArgumentValidator.ValidateForNotNull("IntegrationEvent", integrationEvent);
            ArgumentValidator.ValidateForNotNull("IntegrationSite", site);
            // Lists every organization on the server, then reads the major version once, so each
            // organization is handled with the same handler type and assembly.
            var serverConnection = new ServerConnection(crmDetails.ServerAddress, crmDetails.Domain, crmDetails.UserName, crmDetails.Password, crmDetails.IsSecure);
            var organizations = serverConnection.GetOrganizations();
            var crmVersion = GetCrmInstalledVersion(this.crmDetails);

            foreach (var organization in organizations)
            {
                // For each organization, builds a registration with sandbox isolation and the
                // assembly stored in the database. It holds one synchronous, server-side,
                // pre-validation step on the event's entity and message.
                var eventhandle = new Registration();
                eventhandle.IsolationMode = XrmIsolationMode.Sandbox;

                var plugin = new Plugin();
                this.GetCrmAssemblyPathEventHandler(eventhandle, plugin, crmVersion);

                eventhandle.AssemblySourceType = XrmAssemblySourceType.Database;

                var step = new PluginStep();
                step.Deployment = XrmPluginStepDeployment.Server;
                step.PrimaryEntity = integrationEvent.EventSource.Identity.EventSourceId;
                step.InvocationSource = XrmPluginStepInvocationSource.Parent;
                step.PluginMessage = integrationEvent.Name;
                step.Mode = XrmPluginStepMode.Synchronous;
                step.Rank = 0;
                step.SecureConfiguration = string.Empty;
                step.Stage = XrmPluginStepStage.PreValidation;
                step.UnsecureConfiguration = string.Empty;

                var image = new Image
                {
                    EntityAlias = "Activities",
                    MessageProperty = ImageHelper.GetMessagePropertyName(integrationEvent.Name, ImageMerge.EmailActivity)
                };

                // Create gets a post-image and Update gets a pre-image; any other message name
                // gets no image type. Example: an event named "Update" yields
                // XrmImageType.PreImage.
                if (integrationEvent.Name == SdkMessageName.Create.ToString())
                {
                    image.ImageType = XrmImageType.PostImage;
                }
                else if (integrationEvent.Name == SdkMessageName.Update.ToString())
                {
                    image.ImageType = XrmImageType.PreImage;
                }
                else
                {
                    image.ImageType = XrmImageType.None;
                }

                step.Images.Add(image);

                plugin.Steps.Add(step);
                eventhandle.Plugins.Add(plugin);

                // Targets this organization by its unique name, using the constructor's server
                // address, domain, user name and password.
                var registration = new AssemblyRegistration();
                registration.XrmServerDetails = new XrmServerDetails();
                registration.XrmServerDetails.ServerAddress = this.crmDetails.ServerAddress;
                registration.XrmServerDetails.OrganizationName = organization.UniqueName;
                registration.XrmServerDetails.XrmCredentials = new XrmCredentials();
                registration.XrmServerDetails.XrmCredentials.Domain = this.crmDetails.Domain;
                registration.XrmServerDetails.XrmCredentials.UserName = this.crmDetails.UserName;
                registration.XrmServerDetails.XrmCredentials.Password = this.crmDetails.Password;
                registration.Registrations.Add(eventhandle);

                // Unregister resets Errors on each call, so after the loop only messages from the
                // last organization remain.
                this.Unregister(registration, crmVersion);
            }
        }

        /// <summary>
        /// The Unregister process method
        /// </summary>
        /// <param name="registrationCollection">The Xml registration</param>
        /// <returns>All Unregistration infromation</returns>
        public bool Unregister(AssemblyRegistration registrationCollection, int crmVersion = 0)
        {
            ArgumentValidator.ValidateForNotNull("registrationCollection", registrationCollection);

            try
            {
                // Mirrors Register's setup: it resets Errors and Result, picks the handler type by
                // version, and looks up the plugin and its steps from Registrations[0].Plugins[0].
                errors = new Collection<string>();
                Result = false;

                // Create XrmPlugin
                var plugin = new XrmPlugin();

                if (IsDynamicsCrm365(crmVersion))
                {
                    plugin.TypeName = "DalsaTix.Integration.Dynamics365Crm.DynamicsCrmIntegrationEventHandler";
                }
                else
                {
                    plugin.TypeName = "DalsaTix.Integration.DynamicsCrm.DynamicsCrmIntegrationEventHandler";
                }

                plugin.Name = registrationCollection.Registrations[0].Plugins[0].PluginName;

                // get plugin Id
                var xrmplugin = PluginHelper.GetRegistrationPluginId(plugin.Name, registrationCollection.XrmServerDetails);
                plugin.PluginId = xrmplugin.ItemId;
                plugin.FriendlyName = xrmplugin.ItemId.ToString(); // to make it unique
                plugin.Exists = xrmplugin.Exists;

                // Get plugin steps to do
                plugin = StepHelper.GetPluginSteps(registrationCollection.XrmServerDetails, registrationCollection.Registrations[0].Plugins[0], plugin, plugin.Name, xrmplugin);

                // Unregister steps
                foreach (var step in plugin.Steps)
                {
                    // Unregister step images
                    if (step.Images.Count != 0)
                    {
                        // Unregister step images
                        foreach (var image in step.Images)
                        {
                            // Each step's images are removed first, then the step, then its secure
                            // configuration. The first helper call that returns false stops the
                            // run with an ArgumentException carrying the matching error string,
                            // and removals already made are not undone.
                            Result = ImageHelper.UnregisterImage(registrationCollection.XrmServerDetails, image, this.errors, SolutionComponentType.SdkMessageProcessingStepImage);

                            if (!Result)
                            {
                                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.UnregisteringImageFailed));
                            }
                        }
                    }

                    // Unregister step
                    Result = this.StepHelper.UnregisterStep(registrationCollection.XrmServerDetails, step, this.errors, SolutionComponentType.SdkMessageProcessingStep);
                    if (!Result)
                    {
                        throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.UnRegisteringStepFailed));
                    }

                    // Unregister secure configuration
                    if (step.SecureConfiguration != null)
                    {
                        // A secure configuration is removed only when the step has one and it
                        // carries an id.
                        if (step.SecureConfiguration.SecureConfigurationId != null)
                        {
                            Result = this.StepHelper.UnregisterSecureConfiguration(registrationCollection.XrmServerDetails, step.SecureConfiguration, this.errors, SolutionComponentType.SdkMessageProcessingStepSecureConfig);
                            if (!Result)
                            {
                                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.UnRegisteringSecureConfigurationFailed));
                            }
                        }
                    }
                }

                // Returns the last helper result; every removal that ran succeeded, since a false
                // result throws first. If GetPluginSteps yields no steps, Result is still false
                // from the reset above.
                return Result;
            }
            catch (FaultException<OrganizationServiceFault>)
            {                
                // A service fault is rethrown unchanged; unlike in the XML overloads, its message
                // is not added to Errors.
                throw;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnRegister",
            Justification = "Temporary code")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un",
            Justification = "Temporary Code")]
        public void UnRegisterEvent(OrganizationDetailCollection organizations, IntegrationSite site)
        {
            // A null collection means there is nothing to remove, so the method returns without
            // contacting the server.
            if (organizations == null)
            {
                return;
            }

            // Connection details come from the site, not from the constructor, so this method also
            // works on an instance made with the parameterless constructor. This local hides the
            // field of the same name.
            CrmDetails crmDetails = CrmHelper.GetCrmDetails(site);
            int installedVersion = GetCrmInstalledVersion(crmDetails);

            foreach (var organization in organizations)
            {
                // Unlike UnregisterStep, the plugin is added with no steps of its own. The steps
                // removed are those that StepHelper.GetPluginSteps returns inside Unregister.
                var eventhandle = new Registration();

                eventhandle.IsolationMode = XrmIsolationMode.Sandbox;

                var plugin = new Plugin();
                GetCrmAssemblyPathEventHandler(eventhandle, plugin, installedVersion);

                eventhandle.AssemblySourceType = XrmAssemblySourceType.Database;

                eventhandle.Plugins.Add(plugin);

                var registration = new AssemblyRegistration();
                registration.XrmServerDetails = new XrmServerDetails();
                registration.XrmServerDetails.ServerAddress = crmDetails.ServerAddress;
                registration.XrmServerDetails.OrganizationName = organization.UniqueName;
                registration.XrmServerDetails.XrmCredentials = new XrmCredentials();
                registration.XrmServerDetails.XrmCredentials.Domain = crmDetails.Domain;
                registration.XrmServerDetails.XrmCredentials.UserName = crmDetails.UserName;
                registration.XrmServerDetails.XrmCredentials.Password = crmDetails.Password;
                registration.Registrations.Add(eventhandle);

                Unregister(registration, installedVersion);
            }
        }

        /// <summary>
        /// Registers a step for a specified event
        /// </summary>
        /// <param name="integrationEvent">The event to register on</param>
        /// <param name="site">contains information about the crm server to connect to</param>
        public void RegisterStep(IntegrationEvent integrationEvent, IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("IntegrationEvent", integrationEvent);
            ArgumentValidator.ValidateForNotNull("IntegrationSite", site);
            var serverConnection = new ServerConnection(crmDetails.ServerAddress, crmDetails.Domain, crmDetails.UserName, crmDetails.Password, crmDetails.IsSecure);
            var organizations = serverConnection.GetOrganizations();
            var crmVersion = GetCrmInstalledVersion(this.crmDetails);
            // Errors is reset once here and again by every Register call, so it ends up holding
            // messages from the last organization only.
            errors = new Collection<string>();
            foreach (var organization in organizations)
            {
                var eventhandle = new Registration();
                eventhandle.IsolationMode = XrmIsolationMode.Sandbox;

                var plugin = new Plugin();
                // The handler type name set here becomes plugin.Name in Register, which is what
                // PluginHelper.GetRegistrationPluginId looks up.
                this.GetCrmAssemblyPathEventHandler(eventhandle, plugin, crmVersion);

                eventhandle.AssemblySourceType = XrmAssemblySourceType.Database;

                var step = new PluginStep();
                step.Deployment = XrmPluginStepDeployment.Server;
                step.PrimaryEntity = integrationEvent.EventSource.Identity.EventSourceId;
                step.InvocationSource = XrmPluginStepInvocationSource.Parent;
                step.PluginMessage = integrationEvent.Name;
                step.Mode = XrmPluginStepMode.Synchronous;
                step.Rank = 0;
                step.SecureConfiguration = string.Empty;
                step.Stage = XrmPluginStepStage.PreValidation;
                step.UnsecureConfiguration = string.Empty;

                // ImageHelper supplies the image's message property for this event; the image type
                // follows the Create and Update rule below.
                var image = new Image { EntityAlias = "Activity", MessageProperty = ImageHelper.GetMessagePropertyName(integrationEvent.Name, ImageMerge.EmailActivity) };

                if (integrationEvent.Name == SdkMessageName.Create.ToString())
                {
                    image.ImageType = XrmImageType.PostImage;
                }
                else if (integrationEvent.Name == SdkMessageName.Update.ToString())
                {
                    image.ImageType = XrmImageType.PreImage;
                }
                else
                {
                    image.ImageType = XrmImageType.None;
                }

                step.Images.Add(image);

                plugin.Steps.Add(step);
                eventhandle.Plugins.Add(plugin);

                var registration = new AssemblyRegistration();
                registration.XrmServerDetails = new XrmServerDetails();
                registration.XrmServerDetails.ServerAddress = this.crmDetails.ServerAddress;
                registration.XrmServerDetails.OrganizationName = organization.UniqueName;
                registration.XrmServerDetails.XrmCredentials = new XrmCredentials();
                registration.XrmServerDetails.XrmCredentials.Domain = this.crmDetails.Domain;
                registration.XrmServerDetails.XrmCredentials.UserName = this.crmDetails.UserName;
                registration.XrmServerDetails.XrmCredentials.Password = this.crmDetails.Password;
                registration.Registrations.Add(eventhandle);

                // Register's boolean result is not checked here; failures surface only as
                // exceptions.
                this.Register(registration, crmVersion);
            }
        }

        public void GetCrmAssemblyPathEventHandler(Registration registration, Plugin eventPlugin, int version)
        {            
            ArgumentValidator.ValidateForNotNull("registration", registration);
            ArgumentValidator.ValidateForNotNull("eventPlugin", eventPlugin);

            // Sets the assembly file and the handler type name from the same version test, so both
            // always refer to the same variant. Example: version 9 gives
            // DalsaTix.Integration.Dynamics365Crm.dll with its matching handler type.
            if (IsDynamicsCrm365(version))
            {
                registration.AssemblyPath = "DalsaTix.Integration.Dynamics365Crm.dll";
                eventPlugin.PluginName = "DalsaTix.Integration.Dynamics365Crm.DynamicsCrmIntegrationEventHandler";
            }
            else
            {
                registration.AssemblyPath = "DalsaTix.Integration.DynamicsCrm.dll";
                eventPlugin.PluginName = "DalsaTix.Integration.DynamicsCrm.DynamicsCrmIntegrationEventHandler";
            }
        }

        private bool IsDynamicsCrm365(int crmVersion)
        {
            // A major version of 9 or higher counts as Dynamics 365. The 0 returned for a blank
            // version, or passed as the default, counts as older.
            if (crmVersion >= 9)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the proper version of solution from the organization service endpoints
        /// </summary>
        /// <param name="details">The crm details</param>
        /// <returns>The crm version to be determined</returns>
        public int GetCrmInstalledVersion(CrmDetails details)
        {
            ArgumentValidator.ValidateForNotNull("details", details);

            // crmVersion stays 0 when the server reports an empty or whitespace version string.
            string version = null;
            var crmVersion = 0;
            try
            {
                // The using block disposes the proxy before parsing, so only the version string
                // outlives the connection.
                using (var organizationService = new OrganizationServiceProxy(details.OrganizationServiceUrl, null, details.ClientCredentials, details.DeviceCredentials))
                {
                    var versionRequest = new RetrieveVersionRequest();
                    var versionResponse = (RetrieveVersionResponse) organizationService.Execute(versionRequest);
                    version = versionResponse.Version;
                }

                if (!string.IsNullOrWhiteSpace(version))
                {
                    char[] delimiterChars = { '.' };

                    crmVersion = Int32.Parse(version.Split(delimiterChars)[0]);
                }
            }
            catch (FaultException<OrganizationServiceFault>)
            {                
                // Service faults reach the caller unchanged; no version is returned in that case.
                throw;
            }

            return crmVersion;
        }
    }
}
