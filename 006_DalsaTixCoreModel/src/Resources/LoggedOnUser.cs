using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class LoggedOnUser
	{
		public LoggedOnUser()
		{
			Initialize();
		}

		#region Fields

		/// <summary>
		/// Backing field for ResourceName. The DataMember attribute is on the property, so the
		/// serializer reads and writes this field through the property's accessors.
		/// </summary>
		private string _ResourceName;
		
		#endregion


		#region Properties

	    [DataMember]
		public string ResourceName
		{
			get { return _ResourceName; }
			set { _ResourceName = value; }
		}

		/// <summary>
		/// Gets or sets the NT name.
		/// </summary>
		/// <value>The NT name.</value>
		[DataMember]
		public string NTName { get; set; }
        
        /// <summary>
		/// Gets or sets the session id.
		/// </summary>
		/// <value>The session id.</value>
		[DataMember]
		public string SessionId { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="DalsaTix.Core.Model.Enumerations.LogOnProtocol"/> which the user logged on with.
		/// </summary>
		/// <value>The protocol.</value>
		[DataMember]
		public LogOnProtocol LogOnProtocol { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [valid last active].
		/// </summary>
		/// <value><c>true</c> if [valid last active]; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool ValidLastActive { get; set; }

		/// <summary>
		/// Gets or sets the last active time.
		/// </summary>
		/// <value>The last active time.</value>
		[DataMember]
		public DateTime? LastActiveTime { get; set; }

		/// <summary>
		/// Gets or sets the last access time.
		/// </summary>
		/// <value>The last access time.</value>
		[DataMember]
		public DateTime? LastAccessTime { get; set; }

		/// <summary>
		/// Stores the Id for Resource.
		/// </summary>
		[DataMember]
		public string ResourceId { get; set; }

		[DataMember]
		public ResourceType ResourceType { get; set; }

		[DataMember]
		public LogonStateType LogOnStateType { get; set; }
				
		#endregion


		#region Methods

		/// <summary>
		/// Only the string members are reset, each to null. LogOnProtocol, ResourceType and
		/// LogOnStateType start at enum value 0. ValidLastActive starts false, and both times start
		/// null.
		/// </summary>
		private void Initialize()
		{
            ResourceName = null;
			NTName = null;
			SessionId = null;
			ResourceId = null;
		}

		/// <summary>
		/// Runs before members are read, because the serializer skips the constructor.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
