namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
	using System;
	using System.Xml.Serialization;

	using Api;
	using Caching;
	using Domain;
	using Exceptions;
	using Properties;

	/// <summary>
	/// Barcode wrapper.
	/// </summary>
	public class Barcode : CellBaseData, IBarcode
	{
		private PageEntity _pageEntity;
		private BarcodeOrientation _orientation;
		private BarcodeType _type;

		/// <summary>Initializes a new instance of the Barcode class.</summary>
		/// <param name="pageEntity">The page entity instance.</param>
		public Barcode(PageEntity pageEntity)
		{
			_pageEntity = pageEntity;
			CreateSynchronizationScop();
		}

		/// <summary>Initializes a new instance of the Barcode class.</summary>
		public Barcode()
			: this(null)
		{
		}

		/// <summary>Gets or sets orientation.</summary>
		/// <value>Barcode orientation.</value>
		/// <exception cref="ArgumentException">When specified enum member is not defined.</exception>
		[ObjectTypeMember]
		public BarcodeOrientation Orientation
		{
			get
			{
				return Sync.Read(() => _orientation);
			}

			set
			{
				// Enum.IsDefined rejects any numeric value that is not a named member. The check
				// runs before the write scope is entered.
				if(!Enum.IsDefined(typeof(BarcodeOrientation), value))
				{
					throw new ArgumentException(Resources.InvalidBarcodeOrientation, "value");
				}

				Sync.Write(() => _orientation = value);
			}
		}

		/// <summary>Gets or sets barcode type.</summary>
		/// <value>Barcode type.</value>
		/// <exception cref="ArgumentException">When specified enum member is not defined.</exception>
		[ObjectTypeMember]
		public BarcodeType BarcodeType
		{
			get
			{
				return Sync.Read(() => _type);
			}

			set
			{
				if(!Enum.IsDefined(typeof(BarcodeType), value))
				{
					throw new ArgumentException(Resources.InvalidBarcodeType, "value");
				}

				Sync.Write(() => _type = value);
			}
		}

		/// <summary>Gets or sets the page entity.</summary>
		/// <value>Page entity.</value>
		[XmlIgnore]
		internal virtual PageEntity Page
		{
			get { return _pageEntity; }
			// The sync callbacks read this field at call time, so reassigning it changes the
			// read-only and write checks.
			set { _pageEntity = value; }
		}

		/// <summary>Performs shalow copy.</summary>
		/// <returns>a shalow copy of current instance.</returns>
		public Barcode Clone()
		{
			// MemberwiseClone copies Sync too, whose callbacks still read the original's page
			// entity. A fresh scope binds the clone to its own.
			var result = MemberwiseClone() as Barcode;
			result.CreateSynchronizationScop();
			return result;
		}

		private void CreateSynchronizationScop()
		{
			// With no page or no parent, read-only is never forced.
			Func<bool> forceReadOnlyCallback = () => _pageEntity != null && _pageEntity.Parent != null && _pageEntity.Parent.IsReadOnly;
			Action forceWriteCallback = () =>
			{
				// Writing to a barcode whose document has no connected collections throws.
				if(_pageEntity != null && _pageEntity.Parent != null && !_pageEntity.Parent.HasConnectedCollections)
				{
					throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
				}
			};
			Sync = SynchronizationScope.Create(forceReadOnlyCallback, forceWriteCallback);
		}
	}
}
