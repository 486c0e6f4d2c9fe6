/*
 * Carries a pool's id, name and numeric type as a data contract and copies them field by field to
 * and from the core model's identity. Only Name raises PropertyChanged; Id and PoolType are
 * auto-properties with no notification.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Pools
{
	[DataContract(Name="PoolIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class PoolIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Pools.PoolIdentity>
	{
		ExtensionDataObject extensionDataObjectvalue;
		string name;

		public event PropertyChangedEventHandler PropertyChanged;

		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		public string Id { get; set; }

		[DataMember(Name = "Name", Order = 2, IsRequired = false)]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// Unlike Pool's setters, this raises the event on every assignment, even when the
				// value is unchanged.
				this.name = value;
				this.OnPropertyChanged("Name");
			}
		}

        [DataMember(Name = "PoolType", Order = 3, IsRequired = false)]
        public short PoolType { get; set; }

        public ExtensionDataObject ExtensionData
		{
			get
			{
				return this.extensionDataObjectvalue;
			}
			set
			{
				this.extensionDataObjectvalue = value;
			}
		}

		public DalsaTix.Core.Model.Pools.PoolIdentity ConvertToCoreModel()
		{
			// Returns a new core object each call, so later edits here do not reach it.
			return new DalsaTix.Core.Model.Pools.PoolIdentity
				{
					Id = this.Id,
					Name = this.Name,
                    PoolType = this.PoolType
				};
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Pools.PoolIdentity coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Id = coreModelObject.Id;
			// Going through the setter notifies Name listeners during conversion, while the Id and
			// PoolType copies do not.
			this.Name = coreModelObject.Name;
            this.PoolType = coreModelObject.PoolType;
		}

		void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps the null check and the invoke on the same handler.
			PropertyChangedEventHandler propertyChangedHandler = this.PropertyChanged;

			if (propertyChangedHandler != null)
			{
				PropertyChangedEventArgs propertyChangedArgs = new PropertyChangedEventArgs(propertyName);
				propertyChangedHandler(this, propertyChangedArgs);
			}
		}
	}
}
