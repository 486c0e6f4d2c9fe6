namespace DalsaTix.Core.Model.Capture.ManageConfigurableKeys
{
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents class to hold the hotkey details.
	/// </summary>
	[DataContract]
	public class HotKeySequence
	{
		#region Constructors
		public HotKeySequence()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the hot key collection
		/// </summary>
		[DataMember]
		public HotKeyCollection HotKeyCollection { get; set; }
		#endregion //Properties

		#region Methods
		private void Initialize()
		{
			this.HotKeyCollection = new HotKeyCollection();
		}

		/// <summary>
		/// Runs before members are read during deserialization, so a payload without
		/// HotKeyCollection still yields an empty collection, never null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}

		#endregion //Methods
	}

}
