namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    using DalsaTix.Integration.Model;

    /// <summary>
    /// A plug-in registration as read from its XML file or built by RegistrationHelper: the CRM
    /// server to register on and the assemblies (registrations) with their plug-ins and steps.
    /// </summary>
    [XmlRoot("AssemblyRegistration")]
    public class AssemblyRegistration
    {
        private readonly Collection<Registration> registrations = new Collection<Registration>();

        public XrmServerDetails XrmServerDetails { get; set; }

        [XmlArray("Registrations")]
        [XmlArrayItem("Registration")]
        public Collection<Registration> Registrations
        {
            get { return this.registrations; }
        }
    }

    /// <summary>
    /// One plug-in assembly to register.
    /// </summary>
    public class Registration
    {
        private readonly Collection<Plugin> plugins = new Collection<Plugin>();

        public string AssemblyPath { get; set; }

        public XrmIsolationMode IsolationMode { get; set; }

        public XrmAssemblySourceType AssemblySourceType { get; set; }

        /// <summary>
        /// The unmanaged solution the registered steps are added to; none when empty.
        /// </summary>
        public string SolutionUniqueName { get; set; }

        [XmlArray("Plugins")]
        [XmlArrayItem("Plugin")]
        public Collection<Plugin> Plugins
        {
            get { return this.plugins; }
        }
    }

    /// <summary>
    /// One plug-in type of an assembly and the steps it is registered on.
    /// </summary>
    public class Plugin
    {
        private readonly Collection<PluginStep> steps = new Collection<PluginStep>();

        public string PluginName { get; set; }

        [XmlArray("Steps")]
        [XmlArrayItem("Step")]
        public Collection<PluginStep> Steps
        {
            get { return this.steps; }
        }
    }

    /// <summary>
    /// One step: the message and entity the plug-in runs on, when and how.
    /// </summary>
    public class PluginStep
    {
        private readonly Collection<Image> images = new Collection<Image>();

        public string PluginMessage { get; set; }

        public string PrimaryEntity { get; set; }

        public XrmPluginStepMode Mode { get; set; }

        public int Rank { get; set; }

        public XrmPluginStepStage Stage { get; set; }

        public XrmPluginStepDeployment Deployment { get; set; }

        public XrmPluginStepInvocationSource InvocationSource { get; set; }

        public string SecureConfiguration { get; set; }

        public string UnsecureConfiguration { get; set; }

        [XmlArray("Images")]
        [XmlArrayItem("Image")]
        public Collection<Image> Images
        {
            get { return this.images; }
        }
    }

    /// <summary>
    /// An entity image registered with a step.
    /// </summary>
    public class Image
    {
        public string EntityAlias { get; set; }

        public string MessageProperty { get; set; }

        public XrmImageType ImageType { get; set; }
    }

    /// <summary>
    /// The CRM server and organization to register on.
    /// </summary>
    public class XrmServerDetails
    {
        public string ServerAddress { get; set; }

        public string OrganizationName { get; set; }

        public XrmCredentials XrmCredentials { get; set; }
    }

    /// <summary>
    /// The login used on the CRM server.
    /// </summary>
    public class XrmCredentials
    {
        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
