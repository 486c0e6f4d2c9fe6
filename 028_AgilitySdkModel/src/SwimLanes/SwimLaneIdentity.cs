/*
 * Carries a swim lane's name, index, pool id and height as a serializable contract that raises
 * PropertyChanged on each set, so that bound views can refresh. Conversion to and from the
 * core-model swim lane copies these four values one by one. Converting from the core model goes
 * through the setters, so it raises four change events in the order Index, Name, PoolId, Height.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.SwimLanes
{
    [DataContract(Name = "SwimLaneIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SwimLaneIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.SwimLanes.SwimLaneIdentity>
    {
        private string name;
        private double height;
        private string poolId;
        private int index;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The Order values fix the serialized element order as Name, Index, PoolId, Height, which
        /// differs from the order used during conversion.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("Name");
            }
        }

        [DataMember(Name = "Index", Order = 2, IsRequired = false)]
        public int Index
        {
            get => this.index;
            set
            {
                this.index = value;
                this.OnPropertyChanged("Index");
            }
        }

        [DataMember(Name = "PoolId", Order = 3, IsRequired = false)]
        public string PoolId
        {
            get => this.poolId;
            set
            {
                this.poolId = value;
                this.OnPropertyChanged("PoolId");
            }
        }

        [DataMember(Name = "Height", Order = 4, IsRequired = false)]
        public double Height
        {
            get => this.height;
            set
            {
                this.height = value;
                this.OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// Unlike the other members, this one raises no change event when set; the serializer
        /// stores unknown members here.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.SwimLanes.SwimLaneIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.SwimLanes.SwimLaneIdentity
            {
                Index = this.Index,
                Name = this.Name,
                PoolId = this.PoolId,
                Height = this.Height
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SwimLanes.SwimLaneIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Index = coreModelObject.Index;
            this.Name = coreModelObject.Name;
            this.PoolId = coreModelObject.PoolId;
            this.Height = coreModelObject.Height;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
