using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to define return data.
	/// </summary>
	[DataContract]
	[KnownType(typeof(object[]))]
	public class ReturnData
	{
		/// <summary>
		/// Initializes ReturnData Class.
		/// </summary>
		public ReturnData()
		{
			Initialize();
		}

		/// <summary>
		/// Parent Form Control.
		/// </summary>
		[DataMember]
		public String ParentControl { get; set; }
		/// <summary>
		/// Parent Form Control type.
		/// </summary>
		[DataMember]
		public String ParentType { get; set; }
		/// <summary>
		/// Child Form Control.
		/// </summary>
		[DataMember]
		public String ChildControl { get; set; }
		/// <summary>
		/// Child Form Control type.
		/// </summary>
		[DataMember]
		public String ChildType { get; set; }

		private void Initialize()
		{
		}

		/// <summary>
		/// Deserialization skips the constructor, so this hook repeats its Initialize call. Any of
		/// the four strings missing from the payload stays null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
