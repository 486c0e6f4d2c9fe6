using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// Every flag here starts false, ManagerialLevel starts at 0 and CategoryIdentity starts null.
	/// </summary>
	[DataContract]
	public class SubordinateFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubordinateFilter"/> class.
		/// </summary>
		public SubordinateFilter()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets a value indicating whether [include user].
		/// </summary>
		/// <value><c>true</c> if [include user]; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool IncludeUser { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use manual work allocation exclusion].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use manual work allocation exclusion]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseManualWorkAllocationExclusion { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use group subordinates].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use group subordinates]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseGroupSubordinates { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [get indirect subordinates].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [get indirect subordinates]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool GetIndirectSubordinates { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use managerial level].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use managerial level]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseManagerialLevel { get; set; }

		/// <summary>
		/// Gets or sets the managerial level.
		/// </summary>
		/// <value>The managerial level.</value>
		[DataMember]
		public short ManagerialLevel { get; set; }

		/// <summary>
		/// Gets or sets the use category.
		/// </summary>
		/// <value>The use category.</value>
		[DataMember]
		public bool UseCategory { get; set; }

		/// <summary>
		/// Gets or sets the category identity.
		/// </summary>
		/// <value>The category identity.</value>
		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [retrieve all indirect subordinates].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [retrieve all indirect subordinates]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool RetrieveAllIndirectSubordinates { get; set; }

		/// <summary>
		/// Only four flags are reset explicitly. Each is set to false, which equals default(bool).
		/// UseManagerialLevel, UseCategory, RetrieveAllIndirectSubordinates, ManagerialLevel and
		/// CategoryIdentity therefore also start at their type defaults.
		/// </summary>
		private void Initialize()
		{
			GetIndirectSubordinates = false;
			UseGroupSubordinates = false;
			UseManualWorkAllocationExclusion = false;
			IncludeUser = false;
		}

		/// <summary>
		/// Runs before members are read, because the serializer skips the constructor. A flag
		/// missing from the payload reads as false.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
