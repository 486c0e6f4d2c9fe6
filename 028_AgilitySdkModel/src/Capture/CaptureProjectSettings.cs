/*
 * Groups a project identity, a short project type and a collection of per-setting entries, and
 * converts the whole group to and from the core model. The constructor creates an empty identity
 * and an empty settings collection, which ConvertFromCoreModel then fills in place rather than
 * replacing. The properties are plain auto-properties, so PropertyChanged is raised only when
 * OnPropertyChanged is called directly. ConvertToCoreModel builds a new core object, converting
 * the identity when set and copying settings only when at least one exists.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of configurable items associated with a Galtarix Capture project
    /// </summary>
    [DataContract(Name = "CaptureProjectSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectSettings : INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.CaptureProjectSettings>
    {
        #region Constructor

        public CaptureProjectSettings()
        {
            // ConvertFromCoreModel writes into these two instances without creating them, so both
            // must be non-null before it is called; the serializer does not run this constructor
            // on deserialization.
            this.ProjectIdentity = new ProjectIdentity();
            this.CaptureProjectSettingCollection = new CaptureProjectSettingCollection();
        }

        #endregion Constructor

        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// The Project Identity
        /// </summary>
        [DataMember(Name = "ProjectIdentity", Order = 1, IsRequired = false)]
        public ProjectIdentity ProjectIdentity { get; set; }

        /// <summary>
        /// Identifies the project type
        /// </summary>
        [DataMember(Name = "ProjectType", Order = 2, IsRequired = false)]
        public short ProjectType { get; set; }

        /// <summary>
        /// The Collection of Project Settings
        /// </summary>
        [DataMember(Name = "CaptureProjectSettingCollection", Order = 3, IsRequired = false)]
        public CaptureProjectSettingCollection CaptureProjectSettingCollection { get; set; }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Properties

        #region ConvertToCoreModel()

        /// <summary>
        /// Convert the Model to the core type.
        /// </summary>
        /// <returns>Core model type.</returns>
        public CoreModel.Capture.CaptureProjectSettings ConvertToCoreModel()
        {
            var coreModelData = new CoreModel.Capture.CaptureProjectSettings();

            if (this.ProjectIdentity != null)
            {
                coreModelData.ProjectIdentity = this.ProjectIdentity.ConvertToCoreModel();
            }
            // ProjectType is copied unconditionally; as a short it has no null case.
            coreModelData.ProjectType = this.ProjectType;

            // Null and empty collections are treated alike: no core collection is assigned, so the
            // core object keeps whatever its constructor set. With three settings, a new core
            // collection receives the three converted items.
            if (this.CaptureProjectSettingCollection != null && this.CaptureProjectSettingCollection.Count > 0)
            {
                coreModelData.CaptureProjectSettingCollection = new CoreModel.Capture.CaptureProjectSettingCollection();
                // Each item of the model collection's conversion result is added to the newly
                // created typed core collection.
                foreach (CoreModel.Capture.CaptureProjectSetting fieldCoreModel in this.CaptureProjectSettingCollection.ConvertToCoreModel())
                {
                    coreModelData.CaptureProjectSettingCollection.Add(fieldCoreModel);
                }
            }
            return coreModelData;
        }

        /// <summary>
        /// Convert from the core model type ot the model
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.CaptureProjectSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core identity is converted into the existing ProjectIdentity instance created by
            // the constructor; a null core identity leaves it as it was.
            if (coreModelObject.ProjectIdentity != null)
            {
                this.ProjectIdentity.ConvertFromCoreModel(coreModelObject.ProjectIdentity);
            }
            this.ProjectType = coreModelObject.ProjectType;

            // An empty or null core collection leaves the current settings untouched, so a reused
            // instance can keep entries from earlier data.
            if (coreModelObject.CaptureProjectSettingCollection != null && coreModelObject.CaptureProjectSettingCollection.Count > 0)
            {
                this.CaptureProjectSettingCollection.ConvertFromCoreModel(coreModelObject.CaptureProjectSettingCollection);
            }
        }

        #endregion ConvertToCoreModel()

        #region OnPropertyChanged(string propertyName)

        public void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion OnPropertyChanged(string propertyName)
    }
}
