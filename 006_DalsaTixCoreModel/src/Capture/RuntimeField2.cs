using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Runtime document data class
	/// </summary>
	[KnownType(typeof(object))]
	[KnownType(typeof(object[]))]
	[KnownType(typeof(object[][]))]
	[DataContract]
	public class RuntimeField2 : RuntimeField
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public RuntimeField2()
		{
			// The known types let object values and nested object arrays pass through
			// serialization.
			Initialize();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Field system properties
		/// </summary>
		[DataMember]
		public FieldSystemProperties SystemProperties { get; set; }

		/// <summary>
		/// Field table cells
		/// </summary>
		[DataMember]
		public RuntimeTableCell2Collection TableCells { get; set; }
		#endregion

		#region Private Methods
		private void Initialize()
		{
			// SystemProperties is always created, while TableCells stays null until cells are
			// given.
			SystemProperties = new FieldSystemProperties();
			TableCells = null;
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read because deserialization skips the constructor.
			Initialize();
		}
		#endregion
	}
}
