/*
 * Holds one capture action as a serializable data contract and converts it to and from the core
 * model's Action. Name and the two settings objects raise PropertyChanged through
 * OnPropertyChanged when set, while ActionType is a plain auto-property that raises nothing.
 * ActionType travels as a short here and is cast to and from the core CpuServerActionType
 * enumeration. ConvertToCoreModel builds a new core object on each call, whereas
 * ConvertFromCoreModel overwrites this instance in place, reusing or creating its settings objects
 * and letting each one convert itself.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities.CaptureActivities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreActions = DalsaTix.Core.Model.Capture;
using CoreCaptureActivities = DalsaTix.Core.Model.Activities.CaptureActivities;
using CoreEnumerations = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "Action", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Action : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreActions.Action>
    {
        /// <summary>
        /// Starts empty, but the data contract serializer runs neither field initializers nor
        /// constructors, so a deserialized Action without a Name element has a null name.
        /// </summary>
        private string name = string.Empty;
        private ImageProcessingActivitySettings imageProcessingActivitySettings;
        private SeparationClassificationCaptureActivitySettings separationClassificationCaptureActivitySettings;

        public Action()
        {
            // Goes through the setter, so PropertyChanged is raised here, though no handler can be
            // attached yet; the image processing settings are assigned to the field directly.
            SeparationClassificationCaptureActivitySettings = new SeparationClassificationCaptureActivitySettings();
            imageProcessingActivitySettings = new ImageProcessingActivitySettings();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Order = 1, IsRequired = false, Name = "Name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Holds the raw short value of the core enumeration with no range check, so any short
        /// passes through the casts in both conversion methods unchanged.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name = "ActionType")]
        public short ActionType { get; set; }

        [DataMember(Order = 4, IsRequired = false, Name = "ImageProcessingActivitySettings")]
        public ImageProcessingActivitySettings ImageProcessingActivitySettings
        {
            get
            {
                return imageProcessingActivitySettings;
            }
            set
            {
                imageProcessingActivitySettings = value;
                OnPropertyChanged("ImageProcessingActivitySettings");
            }
        }

        [DataMember(Order = 5, IsRequired = false, Name = "SeparationClassificationCaptureActivitySettings")]
        public SeparationClassificationCaptureActivitySettings SeparationClassificationCaptureActivitySettings
        {
            get
            {
                return separationClassificationCaptureActivitySettings;
            }
            set
            {
                separationClassificationCaptureActivitySettings = value;
                OnPropertyChanged("SeparationClassificationCaptureActivitySettings");
            }
        }

        /// <summary>
        /// Keeps members sent by a newer contract version that this class does not declare, so they
        /// survive being serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public CoreActions.Action ConvertToCoreModel()
        {
            var returnValue = new CoreActions.Action();
            returnValue.ActionType = (CoreEnumerations.CpuServerActionType)ActionType;

            if (ActionType == (short)0)
            {
                returnValue.ImageProcessingActivitySettings = null;
                returnValue.SeparationClassificationCaptureActivitySettings = null;
            }

            // A null settings object maps to null on the core side; otherwise the settings convert
            // themselves and the result is cast to the concrete core settings type.
            if (ImageProcessingActivitySettings != null)
            {
                returnValue.ImageProcessingActivitySettings = (CoreCaptureActivities.ImageProcessingActivitySettings)ImageProcessingActivitySettings.ConvertToCoreModel();
            }
            else
            {
                returnValue.ImageProcessingActivitySettings = null;
            }
            if (SeparationClassificationCaptureActivitySettings != null)
            {
                returnValue.SeparationClassificationCaptureActivitySettings = (CoreCaptureActivities.SeparationClassificationCaptureActivitySettings)
                    separationClassificationCaptureActivitySettings.ConvertToCoreModel();
            }
            else
            {
                returnValue.SeparationClassificationCaptureActivitySettings = null;
            }
            returnValue.Name = Name;

            return returnValue;
        }

        /// <summary>
        /// Copies an existing core action into this instance. Missing settings objects are created
        /// first so the nested conversions have a target; they are stored in the fields, so no
        /// PropertyChanged is raised for them, while Name and ActionType are set through their
        /// properties.
        /// </summary>
        public void ConvertFromCoreModel(CoreActions.Action coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            ActionType = (short)coreModelObject.ActionType;
            if (imageProcessingActivitySettings == null)
            {
                imageProcessingActivitySettings = new ImageProcessingActivitySettings();
            }
            if (separationClassificationCaptureActivitySettings == null)
            {
                separationClassificationCaptureActivitySettings = new SeparationClassificationCaptureActivitySettings();
            }
            ImageProcessingActivitySettings.ConvertFromCoreModel(coreModelObject.ImageProcessingActivitySettings);
            separationClassificationCaptureActivitySettings.ConvertFromCoreModel(coreModelObject.SeparationClassificationCaptureActivitySettings);
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null reference.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
