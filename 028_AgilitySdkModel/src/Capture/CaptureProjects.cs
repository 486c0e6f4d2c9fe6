/*
 * Carries two identity collections for capture projects, one of classification groups and one of
 * document groups, under the data contract name CaptureGroups, and converts them to and from the
 * core model. The constructor starts both collections empty, and each setter replaces its
 * collection and raises PropertyChanged. ConvertToCoreModel converts each non-empty collection and
 * copies the results into new typed core collections. ConvertFromCoreModel validates its argument
 * and, for each non-null core collection, assigns a fresh model collection and fills it. The two
 * collections are handled independently, so their conversion order has no effect.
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
    /// Classification group and document group identities of capture projects
    /// </summary>
    [DataContract(Name = "CaptureGroups", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjects : INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.CaptureProjects>
    {
        #region Fields

        /// <summary>
        /// After construction these fields are written only through the property setters, so every
        /// replacement raises PropertyChanged.
        /// </summary>
        private ClassificationGroupIdentityCollection classificationGroupIdentities;
        private DocumentGroupIdentityCollection documentGroupIdentities;

        #endregion Fields

        #region Constructor

        public CaptureProjects()
        {
            // Fields are set directly here, so construction raises no PropertyChanged; the
            // serializer does not run this constructor when deserializing.
            this.classificationGroupIdentities = new ClassificationGroupIdentityCollection();
            this.documentGroupIdentities = new DocumentGroupIdentityCollection();
        }

        #endregion Constructor

        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// The classification group identities
        /// </summary>
        [DataMember(Name = "ClassificationGroupIdentities", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentityCollection ClassificationGroupIdentities
        {
            get
            {
                return classificationGroupIdentities;
            }
            set
            {
                classificationGroupIdentities = value;
                // Raised only when the collection object is replaced; adding or removing items
                // inside it does not pass through this setter.
                OnPropertyChanged("ClassificationGroupIdentities");
            }
        }

        /// <summary>
        /// The document group identities
        /// </summary>
        [DataMember(Name = "DocumentGroupIdentities", Order = 2, IsRequired = false)]
        public DocumentGroupIdentityCollection DocumentGroupIdentities
        {
            get
            {
                return documentGroupIdentities;
            }
            set
            {
                documentGroupIdentities = value;
                OnPropertyChanged("DocumentGroupIdentities");
            }
        }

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
        public CoreModel.Capture.CaptureProjects ConvertToCoreModel()
        {
            // Core collections are assigned only for non-empty model collections; a null or empty
            // one leaves the core property as the core constructor set it.
            var coreModelData = new CoreModel.Capture.CaptureProjects();

            if (DocumentGroupIdentities != null && DocumentGroupIdentities.Count > 0)
            {
                // The collection's own conversion returns a base core collection, whose items are
                // then copied into a new DocumentGroupIdentityCollection so the core property gets
                // its typed collection. For example, two model identities give a typed core
                // collection of two.
                CoreModel.BaseCollection<CoreModel.Capture.DocumentGroupIdentity>
                    DocumentGroupIdentitiesCoreModel = DocumentGroupIdentities.ConvertToCoreModel();

                coreModelData.DocumentGroupIdentities = new CoreModel.Capture.DocumentGroupIdentityCollection();
                foreach (CoreModel.Capture.DocumentGroupIdentity documentGroupIdentityCoreModel in DocumentGroupIdentitiesCoreModel)
                {
                    coreModelData.DocumentGroupIdentities.Add(documentGroupIdentityCoreModel);
                }
            }

            if (ClassificationGroupIdentities != null && ClassificationGroupIdentities.Count > 0)
            {
                CoreModel.BaseCollection<CoreModel.Capture.ClassificationGroupIdentity>
                    ClassificationGroupIdentitiesCoreModel = ClassificationGroupIdentities.ConvertToCoreModel();

                coreModelData.ClassificationGroupIdentities = new CoreModel.Capture.ClassificationGroupIdentityCollection();
                foreach (CoreModel.Capture.ClassificationGroupIdentity classificationGroupIdentityCoreModel in ClassificationGroupIdentitiesCoreModel)
                {
                    coreModelData.ClassificationGroupIdentities.Add(classificationGroupIdentityCoreModel);
                }
            }

            return coreModelData;
        }

        /// <summary>
        /// Convert from the core model type ot the model
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.CaptureProjects coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Unlike the model-to-core direction, an empty core collection still produces a fresh,
            // empty model collection here; only null leaves the current one.
            if (coreModelObject.ClassificationGroupIdentities != null)
            {
                // A fresh collection is assigned before filling, so the conversion never adds into
                // a collection other code may still reference, and listeners are notified while
                // the new collection is still empty.
                this.ClassificationGroupIdentities = new ClassificationGroupIdentityCollection();
                this.ClassificationGroupIdentities.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentities);
            }

            if (coreModelObject.DocumentGroupIdentities != null)
            {
                this.DocumentGroupIdentities = new DocumentGroupIdentityCollection();
                this.DocumentGroupIdentities.ConvertFromCoreModel(coreModelObject.DocumentGroupIdentities);
            }
           
        }

        #endregion ConvertToCoreModel()

        private void OnPropertyChanged(string propertyName)
        {
            // Local copy of the handler guards against it being removed between the null check and
            // the call.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
