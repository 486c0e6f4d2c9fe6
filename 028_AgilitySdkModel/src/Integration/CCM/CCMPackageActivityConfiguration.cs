using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Represents some of the program model configuration for a specific <see cref="CCMProject"/>.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMPackageActivityConfiguration : ICoreModelConvertible<Core.CCMPackageActivityConfiguration>
    {
        /// <summary> PackageId field. </summary>
        private string packageId;

        /// <summary> Project field. </summary>
        private CCMProjectIdentity project;

        /// <summary> Template field. </summary>
        private CCMTemplateIdentity template;

        /// <summary> DocumentsConfiguration field. </summary>
        private CCMDocumentPackageConfigurationCollection documentsConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMPackageActivityConfiguration" /> class.
        /// </summary>
        public CCMPackageActivityConfiguration()
        {
            // All three nested objects are created here because ConvertFromCoreModel fills them in
            // place and never creates them. A null assigned later to Project, Template or
            // DocumentsConfiguration makes both conversions throw.
            this.DocumentsConfiguration = new CCMDocumentPackageConfigurationCollection();
            this.Project = new CCMProjectIdentity();
            this.Template = new CCMTemplateIdentity();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the unique id of the configuration. The id is created when the configuration is saved.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 0, IsRequired = false)]
        public string PackageId
        {
            get
            {
                return this.packageId;
            }

            set
            {
                this.packageId = value;
                // PropertyChanged is raised on every assignment, even when the new value equals
                // the old one.
                this.OnPropertyChanged("PackageId");
            }
        }

        /// <summary>
        /// Gets or sets the project identity.
        /// </summary>
        [DataMember(Name = "Project", Order = 1, IsRequired = false)]
        public CCMProjectIdentity Project
        {
            get
            {
                return this.project;
            }

            set
            {
                this.project = value;
                this.OnPropertyChanged("Project");
            }
        }

        /// <summary>
        /// Gets or sets the template identity.
        /// </summary>
        [DataMember(Name = "Template", Order = 2, IsRequired = false)]
        public CCMTemplateIdentity Template
        {
            get
            {
                return this.template;
            }

            set
            {
                this.template = value;
                this.OnPropertyChanged("Template");
            }
        }

        /// <summary>
        /// Gets or sets the export configuration of documents contained in packs.
        /// </summary>
        [DataMember(Name = "DocumentsConfiguration", Order = 3, IsRequired = false)]
        public CCMDocumentPackageConfigurationCollection DocumentsConfiguration
        {
            get
            {
                return this.documentsConfiguration;
            }

            set
            {
                this.documentsConfiguration = value;
                this.OnPropertyChanged("DocumentsConfiguration");
            }
        }

        /// <summary>
        /// Gets or sets the id of the last created job.
        /// May be an empty string.
        /// </summary>
        [DataMember(Name = "CurrentJobId", Order = 4, IsRequired = false)]
        public string CurrentJobId
        {
            // This is an auto-property, so unlike the other members, setting CurrentJobId raises
            // no PropertyChanged.
            get; set;
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMPackageActivityConfiguration ConvertToCoreModel()
        {
            // Project and Template are converted eagerly and must be non-null here.
            var ccmPackageActivityConfiguration = new Core.CCMPackageActivityConfiguration
            {
                PackageId = this.PackageId,
                Project = this.Project.ConvertToCoreModel(),
                Template = this.Template.ConvertToCoreModel()
            };

            // Items are converted in collection order and appended to the DocumentsConfiguration
            // of the new core object. That collection must already exist when the core object is
            // constructed. An empty collection gives an empty core list.
            foreach (CCMDocumentPackageConfiguration csDocumentPackage in this.DocumentsConfiguration)
            {
                Core.CCMDocumentPackageConfiguration ccmDocPackConfig = new Core.CCMDocumentPackageConfiguration();
                ccmDocPackConfig = csDocumentPackage.ConvertToCoreModel();
                ccmPackageActivityConfiguration.DocumentsConfiguration.Add(ccmDocPackConfig);
            }

            // Copied as is, so an empty string or null reaches the core model unchanged.
            ccmPackageActivityConfiguration.CurrentJobId = this.CurrentJobId;
            return ccmPackageActivityConfiguration;
        }

        /// <summary>
        /// Converts the model using the specified core model instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMPackageActivityConfiguration coreModelObject)
        {
            // The argument is checked before any member is touched, so a null argument leaves this
            // object unmodified.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.PackageId = coreModelObject.PackageId;
            // Project and Template are converted into the existing instances rather than replaced.
            // No PropertyChanged is raised for Project, Template or DocumentsConfiguration
            // themselves, only from inside those objects.
            this.Project.ConvertFromCoreModel(coreModelObject.Project);
            this.Template.ConvertFromCoreModel(coreModelObject.Template);
            this.DocumentsConfiguration.ConvertFromCoreModel(coreModelObject.DocumentsConfiguration);
            this.CurrentJobId = coreModelObject.CurrentJobId;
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
