/*
 * Holds the online learning options for the service contract: an automatic-learning switch, a
 * sample limit and a folder id. It converts them to and from the core-model settings and raises
 * PropertyChanged when either of the first two is set. Both backed properties raise the event
 * through OnPropertyChanged on every set, so ConvertFromCoreModel raises it as well.
 * OnlineLearningFolderId is a plain auto-property and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "OnlineLearningSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OnlineLearningSettings 
        : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.OnlineLearningSettings>
    {
    
        /// <summary>
        /// The field initializers set the defaults of 2000 and false without raising an event.
        /// DataContractSerializer does not run them when it creates an instance, so a payload that
        /// lacks these members leaves the values at 0 and false.
        /// </summary>
        private Int16 onlineLearningMaxNewSamples = 2000;
        private Boolean isAutomaticOnlineLearningEnabled = false;

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // INotifyPropertyChanged

        [DataMember(Name = "OnlineLearningMaxNewSamples", Order = 2, IsRequired = false)]
        public Int16 OnlineLearningMaxNewSamples
        {
            get { return onlineLearningMaxNewSamples; }
            // The event fires even when the new value equals the old one. Int16 limits the value
            // to the range -32768 through 32767.
            set
            {
                onlineLearningMaxNewSamples = value;
				OnPropertyChanged("OnlineLearningMaxNewSamples");
            }
        }

        [DataMember(Name = "IsAutomaticOnlineLearningEnabled", Order = 3, IsRequired = false)]
        public Boolean IsAutomaticOnlineLearningEnabled
        {
            get { return isAutomaticOnlineLearningEnabled; }
            set
            {
                isAutomaticOnlineLearningEnabled = value;
				OnPropertyChanged("IsAutomaticOnlineLearningEnabled");
            }
        }

        [DataMember(Name = "OnlineLearningFolderId", Order = 4, IsRequired = false)]
        public string OnlineLearningFolderId {get;set;}

        #region IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible
    
        public DalsaTix.Core.Model.Capture.OnlineLearningSettings ConvertToCoreModel()
        {
            return  new DalsaTix.Core.Model.Capture.OnlineLearningSettings { 
						IsAutomaticOnlineLearningEnabled = IsAutomaticOnlineLearningEnabled , 
						OnlineLearningFolderId = OnlineLearningFolderId , 
						OnlineLearningMaxNewSamples = OnlineLearningMaxNewSamples };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.OnlineLearningSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
            // Assigning through the properties raises PropertyChanged for
            // IsAutomaticOnlineLearningEnabled and then for OnlineLearningMaxNewSamples. The
            // folder id assignment raises no event.
            IsAutomaticOnlineLearningEnabled = coreModelObject.IsAutomaticOnlineLearningEnabled;
            OnlineLearningFolderId = coreModelObject.OnlineLearningFolderId;
            OnlineLearningMaxNewSamples = coreModelObject.OnlineLearningMaxNewSamples;
        }
        #endregion ICoreModelConvertible

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Called when a property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        private void OnPropertyChanged(string propertyName)
        {
        	// Copying the delegate to a local keeps the call safe if a handler is removed on
        	// another thread between the null test and the invocation.
        	PropertyChangedEventHandler handler = PropertyChanged;
        	if(handler != null)
        	{
        		handler(this, new PropertyChangedEventArgs(propertyName));
        	}
        }
        #endregion // INotifyPropertyChanged implementation
    }
}
