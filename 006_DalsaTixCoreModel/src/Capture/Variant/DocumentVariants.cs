namespace DalsaTix.Core.Model.Capture.Variant
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Resources;

	/// <summary>
	/// Represents a variant field configuration in the document variant list.
	/// </summary>
	[DataContract]
	[DebuggerDisplay( "Id = {Id} , Name = {Name}, Columns = {Columns}" )]
	public class AvailableVariantField
	{
		#region Constructors
		public AvailableVariantField()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// Name of the specific columns for a Grid Capture field. This property should be empty for a document variant field.
		/// </summary>
		[DataMember( IsRequired = false )]
		public TableColumnIdentityCollection Columns { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Compares this instance's properties to another instance and returns True if all properties match.
		/// </summary>
		/// <param name="field1"></param>
		/// <returns></returns>
		public bool FieldsMatch( AvailableVariantField field1 )
		{
			// field1 must not be null. Columns plays no part in the comparison.
			ArgumentValidator.ValidateForNotNull( "field1", field1 );

			// Ids take precedence: when both are set, only they are compared, ordinally and
			// case-sensitively, and a mismatch returns false without looking at names. Example:
			// Ids "A" and "a" never match, even with equal names.
			if ( string.IsNullOrEmpty( Id ) == false && string.IsNullOrEmpty( field1.Id ) == false )
			{
				if ( Id == field1.Id )
				{
					return true;
				}
			}
			else if ( string.IsNullOrEmpty( Name ) == false && string.IsNullOrEmpty( field1.Name ) == false )
			{
				// Reached only when at least one Id is empty; names then match ignoring case, e.g.
				// "Total" and "TOTAL".
				if ( Name.ToUpperInvariant() == field1.Name.ToUpperInvariant() )
				{
					return true;
				}
			}

			// Also reached when either side has neither Id nor Name set, so two freshly
			// initialized instances never match.
			return false;
		}
		private void Initialize()
		{
			this.Id = String.Empty;
			this.Name = String.Empty;
			this.Columns = new TableColumnIdentityCollection();
		}

		/// <summary>
		/// Columns is optional in the payload; initializing before members are read leaves it as an
		/// empty collection when absent rather than null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents a variant field configuration in the document variant list.
	/// </summary>
	[DataContract]
	[DebuggerDisplay( "Id = {Id} , Name = {Name}, IgnoredColumns = {IgnoredColumns}" )]
	public class VariantField
	{
		#region Constructors
		public VariantField()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// Name of the ignored columns for a Grid Capture field. This property should be empty for a document variant field.
		/// </summary>
		[DataMember( IsRequired = false )]
		public TableColumnIdentityCollection IgnoredColumns { get; set; }
		/// <summary>
		/// Determines is the field is masked. If true, the masked columns indicate which grid columns are masked
		/// </summary>
		[DataMember]
		public bool Masked { get; set; }
		/// <summary>
		/// Only applicable if grid capture and Masked = true. This is the collection of the masked columns in the grid field.
		/// </summary>
		[DataMember]
		public TableColumnIdentityCollection MaskedColumns { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Compares this instance's properties to another instance and returns True if all properties match.
		/// </summary>
		/// <param name="field1"></param>
		/// <returns></returns>
		public bool FieldsMatch( VariantField field1 )
		{
			// Same rules as AvailableVariantField.FieldsMatch: Ids first and case-sensitive, then
			// names ignoring case. IgnoredColumns, Masked and MaskedColumns are not compared.
			ArgumentValidator.ValidateForNotNull( "field1", field1 );

			if ( string.IsNullOrEmpty( Id ) == false && string.IsNullOrEmpty( field1.Id ) == false )
			{
				if ( Id == field1.Id )
				{
					return true;
				}
			}
			else if ( string.IsNullOrEmpty( Name ) == false && string.IsNullOrEmpty( field1.Name ) == false )
			{
				if ( Name.ToUpperInvariant() == field1.Name.ToUpperInvariant() )
				{
					return true;
				}
			}

			return false;
		}
		private void Initialize()
		{
			this.Id = String.Empty;
			this.Name = String.Empty;
			this.IgnoredColumns = new TableColumnIdentityCollection();
			this.MaskedColumns = new TableColumnIdentityCollection();
		}

		/// <summary>
		/// Runs before members are read, so both column collections stay empty rather than null
		/// when absent from the payload, and Masked stays false.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents a variant field identity in the document variant list.
	/// </summary>
	[DataContract]
	[DebuggerDisplay( "Name = {Name}" )]
	public class VariantFieldIdentity
	{
		#region Constructors
		public VariantFieldIdentity()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public string Name { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Yields, for example, "Name:Total"; an empty Name gives "Name:".
		/// </summary>
		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "Name:{0}", this.Name );
		}
		private void Initialize()
		{
			this.Name = String.Empty;
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents a variant field summary in the document variant list.
	/// </summary>
	[DataContract]
	[DebuggerDisplay( "Name = {Name}, Ignored = {Ignored}" )]
	public class VariantFieldSummary
	{
		#region Constructors
		public VariantFieldSummary()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// if the summary is for a grid capture field (not a document variant), then this property could be the full directory (eg. Simple.PartX.Partnumber)
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// if the summary is for a grid capture field (not document variant), then this property would be false indicating the columns as ignored are in the IgnoredColumns collection.
		/// </summary>
		[DataMember]
		public bool Ignored { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			this.Name = String.Empty;
			this.Ignored = false;
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents an instance of an activity variant identity for a document type variant.
	/// </summary>
	[DataContract]
	[DebuggerDisplay( "Name = {Name}, Id = {Id}" )]
	public class ActivityVariantIdentity
	{
		#region Constructors
		public ActivityVariantIdentity()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			this.Id = String.Empty;
			this.Name = String.Empty;
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents the activity variant information for a document variant.
	/// </summary>
	public class ActivityVariantInfo
	{
		#region Constructors
		/// <summary>
		/// Not marked [DataContract], so DataContractSerializer would map it by its public
		/// read/write properties rather than by DataMember attributes.
		/// </summary>
		public ActivityVariantInfo()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		public string DocumentVariantName { get; set; }
		public string ActivityVariantName { get; set; }
		public VariantFieldSummaryCollection IgnoredFields { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			this.DocumentVariantName = string.Empty;
			this.ActivityVariantName = string.Empty;
			this.IgnoredFields = new VariantFieldSummaryCollection();
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// Represents a document type activity variant as part of the document variant json structure.
	/// </summary>
	[DataContract]
	public class ActivityVariantSummary
	{
		#region Constructors
		public ActivityVariantSummary()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public ActivityVariantIdentity ActivityVariantIdentity { get; set; }
		[DataMember]
		public VariantIdentity VariantIdentity { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			// Both identities start as new instances, so neither property is null after
			// construction or deserialization.
			this.ActivityVariantIdentity = new ActivityVariantIdentity();
			this.VariantIdentity = new VariantIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}
		#endregion
	}

	/// <summary>
	/// Represents a document type activity variant as part of a document variant json structure.
	/// </summary>
	public class DocumentTypeActivityVariant
	{
		#region Constructors
		/// <summary>
		/// Not marked [DataContract], so DataContractSerializer would map it by its public
		/// read/write properties.
		/// </summary>
		public DocumentTypeActivityVariant()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		public VariantIdentity DocumentVariantIdentity { get; set; }
		public ActivityVariantIdentity ActivityVariantIdentity { get; set; }
		public VariantFieldCollection IgnoredFields { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			this.DocumentVariantIdentity = new VariantIdentity();
			this.ActivityVariantIdentity = new ActivityVariantIdentity();
			this.IgnoredFields = new VariantFieldCollection();
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// this class contains information about a document variant to support getting and setting of document variants
	/// </summary>
	[DataContract]
	public class DocumentVariantOptions
	{
		#region Constructors
		public DocumentVariantOptions()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the flag whether to inherit to subtypes.
		/// </summary>
		[DataMember]
		public bool IncludeInChildren { get; set; }
		#endregion

		#region Methods
		private void Initialize()
		{
			// Variants are not inherited by subtypes unless this is set.
			this.IncludeInChildren = false;
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion
	}

	/// <summary>
	/// this class contains information about a document variant
	/// </summary>
	[DataContract]
	public class DocumentVariantInfo
	{
		#region Constructors
		public DocumentVariantInfo()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public VariantFieldSummaryCollection IgnoredFields { get; set; }
		[DataMember]
		public DateTime? ValidFrom { get; set; }
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// ValidFrom is not set here and stays null until assigned.
		/// </summary>
		private void Initialize()
		{
			this.Name = string.Empty;
			this.Description = string.Empty;
			this.IgnoredFields = new VariantFieldSummaryCollection();
			this.LockedBy = new ResourceIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}
		#endregion
	}

	/// <summary>
	/// Represents a variant configuration at document type level
	/// </summary>
	[DataContract]
	public class DocumentTypeVariant
	{
		#region Constructors
		public DocumentTypeVariant()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		[DataMember]
		public VariantIdentity VariantIdentity { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public DocumentTypeIdentity DocTypeIdentity { get; set; }
		[DataMember]
		public VariantFieldCollection IgnoredFields { get; set; }
		[DataMember]
		public DocumentTypeActivityVariantCollection ActivityVariants { get; set; }
		[DataMember]
		public DateTime? ValidFrom { get; set; }
		[DataMember]
		public DateTime LastModifiedDateTime { get; set; }
		[DataMember]
		public string LastModifiedByUser { get; set; }
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// ValidFrom stays null, LastModifiedDateTime stays DateTime.MinValue and
		/// LastModifiedByUser stays null until assigned; all other members are non-null.
		/// </summary>
		private void Initialize()
		{
			this.VariantIdentity = new VariantIdentity();
			this.DocTypeIdentity = new DocumentTypeIdentity();
			this.Description = String.Empty;
			this.IgnoredFields = new VariantFieldCollection();
			this.ActivityVariants = new DocumentTypeActivityVariantCollection();
			this.LockedBy = new ResourceIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			// Runs before members are read, so collections and identities absent from the payload
			// are empty instances, not null.
			this.Initialize();
		}
		#endregion
	}
}
