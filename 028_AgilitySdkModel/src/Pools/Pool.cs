/*
 * Holds a pool's size, position, identity and swim lanes as a serializable data contract, notifies
 * listeners of property changes, and converts to and from the core model's pool. Each setter
 * raises PropertyChanged only when the new value differs from the stored one. The constructor
 * creates an empty identity and swim lane collection so that ConvertFromCoreModel can fill those
 * children in place. ConvertToCoreModel builds a new core pool, while ConvertFromCoreModel
 * overwrites this instance.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.SwimLanes;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Pools
{
	[DataContract(Name = "Pool", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class Pool : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Pools.Pool>
	{
		/// <summary>
		/// Keeps elements the serializer did not recognise, so they survive a read and write round
		/// trip.
		/// </summary>
		ExtensionDataObject extensionDataObjectvalue;
		double height;
		double width;
		double poolXPosition;
		double poolYPosition;
		PoolIdentity identity;
		SwimLaneCollection swimLanes;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// DataContractSerializer does not run this constructor, so these defaults apply only to
		/// instances created in code.
		/// </summary>
		public Pool()
		{
			this.Identity = new PoolIdentity();
			this.SwimLanes = new SwimLaneCollection();
		}

		/// <summary>
		/// Order fixes the element sequence when serialized. With IsRequired false, a missing
		/// element leaves the default of 0.
		/// </summary>
		[DataMember(Name = "Height", Order = 1, IsRequired = false)]
		public double Height
		{
			get
			{
				return this.height;
			}
			set
			{
				// With doubles, NaN never equals itself, so assigning NaN raises the event every
				// time.
				if (this.height != value)
				{
					this.height = value;
					this.OnPropertyChanged("Height");
				}
			}
		}

		[DataMember(Name = "Width", Order = 2, IsRequired = false)]
		public double Width
		{
			get
			{
				return this.width;
			}
			set
			{
				if (this.width != value)
				{
					this.width = value;
					this.OnPropertyChanged("Width");
				}
			}
		}

		[DataMember(Name = "PoolXPosition", Order = 3, IsRequired = false)]
		public double PoolXPosition
		{
			get
			{
				return this.poolXPosition;
			}
			set
			{
				if (this.poolXPosition != value)
				{
					this.poolXPosition = value;
					this.OnPropertyChanged("PoolXPosition");
				}
			}
		}

		[DataMember(Name = "PoolYPosition", Order = 4, IsRequired = false)]
		public double PoolYPosition
		{
			get
			{
				return this.poolYPosition;
			}
			set
			{
				if (this.poolYPosition != value)
				{
					this.poolYPosition = value;
					this.OnPropertyChanged("PoolYPosition");
				}
			}
		}

		[DataMember(Name = "Identity", Order = 5, IsRequired = false)]
		public PoolIdentity Identity
		{
			get
			{
				return this.identity;
			}
			set
			{
				// PoolIdentity defines no equality operator, so this compares references and an
				// equal but distinct object still counts as a change.
				if (this.identity != value)
				{
					this.identity = value;
					this.OnPropertyChanged("Identity");
				}
			}
		}

		[DataMember(Name = "SwimLanes", Order = 6, IsRequired = false)]
		public SwimLaneCollection SwimLanes
		{
			get
			{
				return this.swimLanes;
			}
			set
			{
				if (this.swimLanes != value)
				{
					this.swimLanes = value;
					this.OnPropertyChanged("SwimLanes");
				}
			}
		}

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

		public DalsaTix.Core.Model.Pools.Pool ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Pools.Pool pool = new DalsaTix.Core.Model.Pools.Pool();
			pool.Height = this.Height;
			pool.Width = this.Width;
			pool.PoolXPosition = this.PoolXPosition;
			pool.PoolYPosition = this.PoolYPosition;
			// Converts the child into a separate core object rather than sharing this instance.
			pool.Identity = this.Identity.ConvertToCoreModel();

			// Each converted lane is appended to the new core pool's own lane collection.
			foreach (DalsaTix.Core.Model.SwimLanes.SwimLane swimLane in this.SwimLanes.ConvertToCoreModel())
			{
				pool.SwimLanes.Add(swimLane);
			}

			return pool;
		}

		/// <summary>
		/// Updates this pool in place. Identity and SwimLanes keep their references, so their
		/// setters raise no event and listeners attached to those children stay attached.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Pools.Pool coreModelObject)
		{
			// Validation runs before any property is copied.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Height = coreModelObject.Height;
			this.Width = coreModelObject.Width;
			this.PoolXPosition = coreModelObject.PoolXPosition;
			this.PoolYPosition = coreModelObject.PoolYPosition;
			this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			this.SwimLanes.ConvertFromCoreModel(coreModelObject.SwimLanes);
		}

		void OnPropertyChanged(string propertyName)
		{
			// Copying the handler to a local first means an unsubscribe on another thread after
			// the null check cannot make the invoke fail.
			PropertyChangedEventHandler propertyChangedHandler = this.PropertyChanged;

			if (propertyChangedHandler != null)
			{
				PropertyChangedEventArgs propertyChangedArgs = new PropertyChangedEventArgs(propertyName);
				propertyChangedHandler(this, propertyChangedArgs);
			}
		}
	}

	[CollectionDataContract(Name = "PoolCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class PoolCollection : BaseCollection<Pool, DalsaTix.Core.Model.Pools.Pool>
	{
	}
}
