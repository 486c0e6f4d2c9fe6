namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Collections.ObjectModel;

    using DalsaTix.Integration.Model;

    /// <summary>
    /// The CRM solution component types of the plug-in registration records.
    /// </summary>
    public enum SolutionComponentType
    {
        SdkMessageProcessingStep = 92,
        SdkMessageProcessingStepImage = 93,
        SdkMessageProcessingStepSecureConfig = 94
    }

    /// <summary>
    /// A record looked up on the CRM server: its id, and whether it was found.
    /// </summary>
    public class XrmItem
    {
        public Guid ItemId { get; set; }

        public bool Exists { get; set; }
    }

    /// <summary>
    /// A plug-in type as registered on the CRM server, with the steps to register or remove.
    /// </summary>
    public class XrmPlugin
    {
        private readonly Collection<XrmPluginStep> steps = new Collection<XrmPluginStep>();

        public Guid PluginId { get; set; }

        public string Name { get; set; }

        public string TypeName { get; set; }

        public string FriendlyName { get; set; }

        public bool Exists { get; set; }

        public Collection<XrmPluginStep> Steps
        {
            get { return this.steps; }
        }
    }

    /// <summary>
    /// A plug-in step (sdkmessageprocessingstep) on the CRM server.
    /// </summary>
    public class XrmPluginStep
    {
        private readonly Collection<XrmPluginImage> images = new Collection<XrmPluginImage>();

        public Guid StepId { get; set; }

        public bool Exists { get; set; }

        public string Name { get; set; }

        public Guid PluginId { get; set; }

        public Guid MessageId { get; set; }

        public Guid? MessageFilterId { get; set; }

        public XrmPluginStepMode Mode { get; set; }

        public int Rank { get; set; }

        public XrmPluginStepStage Stage { get; set; }

        public XrmPluginStepDeployment Deployment { get; set; }

        public XrmPluginStepInvocationSource InvocationSource { get; set; }

        public string UnsecureConfiguration { get; set; }

        public XrmSecureConfiguration SecureConfiguration { get; set; }

        public Collection<XrmPluginImage> Images
        {
            get { return this.images; }
        }
    }

    /// <summary>
    /// The secure configuration record of a step.
    /// </summary>
    public class XrmSecureConfiguration
    {
        public Guid? SecureConfigurationId { get; set; }

        public string Configuration { get; set; }
    }

    /// <summary>
    /// A step image (sdkmessageprocessingstepimage) on the CRM server.
    /// </summary>
    public class XrmPluginImage
    {
        public Guid ImageId { get; set; }

        public bool Exists { get; set; }

        /// <summary>
        /// The step the image belongs to; its id is known only once the step is registered.
        /// </summary>
        public XrmPluginStep Step { get; set; }

        public string EntityAlias { get; set; }

        public string MessagePropertyName { get; set; }

        public XrmImageType ImageType { get; set; }
    }
}
