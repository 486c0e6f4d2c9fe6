/*
 * Holds delegation preferences for the service contract and converts them to and from the core
 * DelegationOptions. Overwrite is backed by a field, and its setter raises PropertyChanged only
 * when the value really changes. EndDate and ExtensionData are auto-properties that raise no
 * event. ConvertToCoreModel returns a new core object, while ConvertFromCoreModel writes into this
 * instance, so a bound listener hears about Overwrite alone.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using coreResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Class for defining delegation preferences
    /// </summary>
    [DataContractAttribute(Name = "DelegationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DelegationOptions : INotifyPropertyChanged, ICoreModelConvertible<coreResources.DelegationOptions>, IExtensibleDataObject
    {
        /// <summary>
        /// Event for property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        bool overwrite;
        /// <summary>
        /// Overwrites delegation settings at the next lower level
        /// </summary>
        [DataMemberAttribute(Name = "Overwrite", Order = 1, IsRequired = false)]
        public bool Overwrite
        {
            get
            {
                return overwrite;
            }
            set
            {
                // Comparing first suppresses redundant events; for example, assigning false on a
                // fresh instance, where the field already defaults to false, raises nothing.
                if (overwrite != value)
                {
                    overwrite = value;
                    OnPropertyChanged("Overwrite");
                }
            }
        }

        /// <summary>
        /// For future use
        /// </summary>
        [DataMemberAttribute(Name = "EndDate", Order = 2, IsRequired = false)]
        public DateTime? EndDate
        {
            // Nullable, so a null value is passed through unchanged in both conversion directions.
            get; set;
        }

        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        public DalsaTix.Core.Model.Resources.DelegationOptions ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Resources.DelegationOptions
            {
                Overwrite = this.Overwrite,
                EndDate = this.EndDate
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.DelegationOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.EndDate = coreModelObject.EndDate;
            // Overwrite is assigned last, so a handler reacting to its change event already sees
            // the converted EndDate.
            this.Overwrite = coreModelObject.Overwrite;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a subscriber removed between the null check
            // and the call from leaving a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
