/*
 * Holds a process's settings as a serializable data contract and copies them to and from the core
 * model's BusinessProcessSettings. The constructor creates the two nested settings objects and the
 * two collections. ConvertToCoreModel builds a new core object from them, and ConvertFromCoreModel
 * copies a core object back into this instance in place. The setters of the backing-field
 * properties raise PropertyChanged through OnPropertyChanged, while the two collection properties
 * are auto-properties and raise nothing. Each nested object and collection is checked for null
 * before it is converted, because any of them can be null after deserialization or after an
 * explicit assignment.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.RetentionPolicy;
using Agility.Sdk.Model.Variables;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Business Process settings.
    /// </summary>
    #region DataContract

    [DataContract(Name = "BusinessProcessSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]

    #endregion DataContract

    public class BusinessProcessSettings : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Processes.BusinessProcessSettings>
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when it deserializes, so these
        /// defaults exist only for objects built in code. Members absent from a payload stay null,
        /// which is why both conversion methods test each one for null.
        /// </summary>
        public BusinessProcessSettings()
        {
            CaptureProcessSettings = new ProcessCaptureSettings();
            RetentionPolicySettings = new RetentionPolicySettings();
            VariableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
            DataObjectVariableFieldMappingCollection = new DataObjectVariableFieldMappingCollection();
        }

        #region PropertyChanged
        /// <summary>
        /// Raised by the property setters with the property's name. Assignments made straight to a
        /// backing field, as in ConvertFromCoreModel, do not raise it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region DataMembers

        private ProcessCaptureSettings captureProcessSettings;
        [DataMember(Name = "CaptureProcessSettings", Order = 1, IsRequired = false)]
        public ProcessCaptureSettings CaptureProcessSettings
        {
            get { return captureProcessSettings; }
            set
            {
                captureProcessSettings = value;
                OnPropertyChanged("CaptureProcessSettings");
            }
        }

        private RetentionPolicySettings retentionPolicySettings;
        [DataMember(Name = "RetentionPolicySettings", Order = 2, IsRequired = false)]
        public RetentionPolicySettings RetentionPolicySettings
        {
            get { return retentionPolicySettings; }
            set
            {
                retentionPolicySettings = value;
                OnPropertyChanged("RetentionPolicySettings");
            }
        }


        private short maximumLoopCount;
        [DataMember(Name = "MaximumLoopCount", Order = 3, IsRequired = false)]
        public short MaximumLoopCount
        {
            get { return maximumLoopCount; }
            set
            {
                maximumLoopCount = value;
                OnPropertyChanged("MaximumLoopCount");
            }
        }

        private bool showSpecificOutputVariables;
        /// <summary>
        /// Shares Order 3 with MaximumLoopCount. Members with equal Order are serialized
        /// alphabetically, so MaximumLoopCount is written first.
        /// </summary>
        [DataMember(Name = "ShowSpecificOutputVariables", Order = 3, IsRequired = false)]
        public bool ShowSpecificOutputVariables
        {
            get { return showSpecificOutputVariables; }
            set
            {
                showSpecificOutputVariables = value;
                OnPropertyChanged("ShowSpecificOutputVariables");
            }
        }

        /// <summary>
        /// Auto-property: replacing this collection raises no PropertyChanged, and this class does
        /// not report changes made inside the collection.
        /// </summary>
        [DataMember(Name = "VariableDisplayPropertiesCollection", Order = 4, IsRequired = false)]
        public VariableDisplayPropertiesCollection VariableDisplayPropertiesCollection { get; set; }

        private string customServiceImageFileName;
        [DataMember(Name = "CustomServiceImageFileName", Order = 5, IsRequired = false)]
        public String CustomServiceImageFileName
        {
            get { return customServiceImageFileName; }
            set
            {
                customServiceImageFileName = value;
                OnPropertyChanged("CustomServiceImageFileName");
            }
        }

        [DataMember(Name = "DataObjectVariableFieldMappingCollection", Order = 6, IsRequired = false)]
        public DataObjectVariableFieldMappingCollection DataObjectVariableFieldMappingCollection { get; set; }

        #endregion DataMembers

        #region IExtensibleDataObject
        /// <summary>
        /// Placeholder for custom data. SOAP and WCF can transfer additional metadata externally
        /// without breaking changes in the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion IExtensibleDataObject

        #region Conversion Methods

        /// <summary>
        /// Converts the transport object into a Core Model Version
        /// </summary>
        public DalsaTix.Core.Model.Processes.BusinessProcessSettings ConvertToCoreModel()
        {
            // Scalars are copied as they are and nested settings are converted into new core
            // objects. Each collection fills the core object's own collection instance, which is
            // passed in as the target rather than assigned.
            var coreModelObject = new DalsaTix.Core.Model.Processes.BusinessProcessSettings();
            if (CaptureProcessSettings != null)
            {
                coreModelObject.CaptureProcessSettings = CaptureProcessSettings.ConvertToCoreModel();
            }
            if (RetentionPolicySettings != null)
            {
                coreModelObject.RetentionPolicySettings = RetentionPolicySettings.ConvertToCoreModel();
            }
            coreModelObject.MaximumLoopCount = MaximumLoopCount;
            coreModelObject.ShowSpecificOutputVariables = ShowSpecificOutputVariables;
            coreModelObject.CustomServiceImageFileName = CustomServiceImageFileName;
            // A null transport collection is skipped, so the core object's collection stays as the
            // core constructor left it.
            if (VariableDisplayPropertiesCollection != null)
            {
                VariableDisplayPropertiesCollection.ConvertCollectionToCoreModel(coreModelObject.VariableDisplayPropertiesCollection);
            }

            if (DataObjectVariableFieldMappingCollection != null)
            {
                DataObjectVariableFieldMappingCollection.ConvertCollectionToCoreModel(coreModelObject.DataObjectVariableFieldMappingCollection);
            }

            return coreModelObject;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.BusinessProcessSettings coreModelObject)
        {
            // The argument is validated for null before any member of this instance is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.CaptureProcessSettings != null)
            {
                // Nested settings are created only when missing and are then updated in place, so
                // an existing instance keeps its identity. The field is set directly, so no
                // PropertyChanged is raised for the new object. A null core value leaves the
                // current transport value untouched.
                if (captureProcessSettings == null)
                {
                    captureProcessSettings = new ProcessCaptureSettings();
                }
                CaptureProcessSettings.ConvertFromCoreModel(coreModelObject.CaptureProcessSettings);
            }
            if (coreModelObject.RetentionPolicySettings != null)
            {
                if (retentionPolicySettings == null)
                {
                    retentionPolicySettings = new RetentionPolicySettings();
                }
                RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }
            MaximumLoopCount = coreModelObject.MaximumLoopCount;
            ShowSpecificOutputVariables = coreModelObject.ShowSpecificOutputVariables;
            CustomServiceImageFileName = coreModelObject.CustomServiceImageFileName;
            // Collections are filled from the core object only when they already exist here. A
            // collection left null by deserialization is not recreated, so its core data is not
            // copied.
            if (VariableDisplayPropertiesCollection != null)
            {
                VariableDisplayPropertiesCollection.ConvertFromCoreModel(coreModelObject.VariableDisplayPropertiesCollection);
            }

            if (DataObjectVariableFieldMappingCollection != null)
            {
                DataObjectVariableFieldMappingCollection.ConvertFromCoreModel(coreModelObject.DataObjectVariableFieldMappingCollection);
            }
        }
        #endregion ConversionMethods
        #region private methods
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means that a handler removed
            // on another thread between the check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion private methods
    }
}
