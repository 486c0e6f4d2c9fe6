namespace Agility.Sdk.Model.Integration.CCM
{
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// CCMServer defines the identity and projects within the server.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMServer : ICoreModelConvertible<Core.CCMServer>
    {
        /// <summary> The identity </summary>
        private IntegrationSiteIdentity2 identity;

        /// <summary> The projects </summary>
        private CCMProjectCollection projects;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMServer" /> class.
        /// </summary>
        public CCMServer()
        {
            // Identity and Projects start as null. ConvertToCoreModel dereferences both, so they
            // must be assigned before it runs; ConvertFromCoreModel creates them when absent.
            this.identity = null;
            this.projects = null;
        }

        /// <summary>
        ///  Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets identity field.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationSiteIdentity2 Identity
        {
            get
            {
                return this.identity;
            }

            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// Gets or sets projects field.
        /// </summary>
        [DataMember(Name = "Projects", Order = 2, IsRequired = false)]
        public CCMProjectCollection Projects
        {
            get
            {
                return this.projects;
            }

            set
            {
                this.projects = value;
                this.OnPropertyChanged("Projects");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMServer ConvertToCoreModel()
        {
            Core.CCMServer ccmServer = new Core.CCMServer();
            // Identity must be non-null here.
            ccmServer.Identity = this.Identity.ConvertToCoreModel();

            // Projects must be non-null. Each project is converted in order.
            foreach (CCMProject csProj in this.Projects)
            {
                Core.CCMProject coreProj = new Core.CCMProject();
                coreProj = csProj.ConvertToCoreModel();
                ccmServer.Projects.Add(coreProj);
            }

            return ccmServer;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMServer coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills Identity and Projects in place, creating them when absent, so no PropertyChanged
            // is raised for those two properties here.
            this.identity = this.identity ?? new IntegrationSiteIdentity2();
            this.projects = this.projects ?? new CCMProjectCollection();
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Projects.ConvertFromCoreModel(coreModelObject.Projects);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the check and
            // the call cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;

            if (propertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, e);
            }
        }
    }
}
