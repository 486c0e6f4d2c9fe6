using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
	using System;

	/// <summary>
	/// The abstraction of a summarized description of a category instance. 
	/// The summary description includes the identity of the category,
	/// along with the following information: whether the category has
	/// subordinate child categories and the description of
	/// the category.
	/// </summary>
	[DataContract]
	public class CategorySummary
	{
		private CategoryIdentity identity;
		private string description = string.Empty;
		private bool hasChildren;
		private CategoryIdentity parentCategory;
		private CategorySummaryCollection childCategories;

		/// <summary>
		/// Creates a <see cref="CategorySummary"/> instance.
		/// </summary>
		public CategorySummary()
		{
			// Deserialization does not call this constructor, so the same defaults are also
			// applied from OnDeserializing.
			Initialize();
		}
	
		/// <summary>
		/// Gets and sets the identity of the current category.
		/// </summary>
		[DataMember]
		public CategoryIdentity Identity
		{
			get
			{
				return identity;
			}
			set
			{
				identity = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the current category has child categories.
		/// </summary>
		[DataMember]
		public bool HasChildren
		{
			get
			{
				return hasChildren;
			}
			set
			{
				hasChildren = value;
			}
		}

		/// <summary>
		/// Gets and sets the description of the category.
		/// </summary>
		[DataMember]
		public String Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// ParentCategory and ChildCategories start as empty objects rather than null, so callers
		/// can read them without null checks.
		/// </summary>
		[DataMember]
		public CategoryIdentity ParentCategory
		{
			get
			{
				return parentCategory;
			}
			set
			{
				parentCategory = value;
			}
		}

		[DataMember]
		public CategorySummaryCollection ChildCategories
		{
			get
			{
				return childCategories;
			}
			set
			{
				childCategories = value;
			}
		}

		#region Private methods

		/// <summary>
		/// Initializes the state of newly created instance. 
		/// </summary>
		/// <remarks>
		/// The Initialize method is called both by the constructor as
		/// well as by the OnDeserializing method. It is therefore 
		/// critical that DTC-invoked constructor executes the 
		/// appropriate class initialization. 
		/// </remarks>
		private void Initialize()
		{
			hasChildren = false;
			description = string.Empty;
			// Identity and ParentCategory start as empty identities, never null, unless a caller
			// or the serialized data assigns null.
			Identity = new CategoryIdentity();
			ParentCategory = new CategoryIdentity();
			// Each summary owns a new child collection; summaries built here never share one.
			ChildCategories = new CategorySummaryCollection();
		}
		
		/// <summary>
		/// On the deserialization, the OnDeserializing method of the 
		/// instance being deserialized is invoked first.
		/// </summary>
		/// <param name="context">State describing the stream context</param>
		/// <remarks>
		/// The difference between the ordinary class instantiation via 
		/// a constructor and the DTC instantiation on deserialization 
		/// lies in the fact that during the deserialization a constructor
		/// is not being invoked and as a result the state of the class
		/// instance and instance members are not initialized. Therefore the 
		/// class has to provide a custom mechanism for the class member 
		/// initializations. This custom initialization mechanism is 
		/// essentially executed in the OnDeserializingMethod. This method
		/// is provided with the appropriate attribute and is called 
		/// by framework during the deserialization 
		/// </remarks>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before the members are read from the stream, so any member absent from the data
			// keeps these defaults instead of null.
			Initialize();
		}

		#endregion
	}
}
