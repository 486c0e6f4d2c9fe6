/*
 * Carries a batch of variable changes for one form on one site, and each entry names a variable
 * with its updated and existing values. These values are typed object, and KnownType(object[])
 * lets the data contract serializer carry arrays in them. Initialize is empty in both classes, so
 * every member starts null. OnDeserializing calls it before members are read.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms
{
	[KnownType(typeof(object[]))]
	[DataContract]
	public class DataObjectFormVarsUpdate
	{

		#region Constructor

		public DataObjectFormVarsUpdate()
		{
			Initialize();
		}

		#endregion

		#region Serialization

		[DataMember]
		public FormIdentity FormIdentity { get; set; }

		[DataMember]
		public SiteIdentity SiteIdentity { get; set; }

		[DataMember]
		public DataObjectFormVarUpdateCollection UpdatedDataObjectFormVariables { get; set; }

		#endregion

		#region Misc

		private void Initialize()
		{

		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion
	}

	[DataContract]
	public class DataObjectFormVarUpdate
	{
		#region Constructor

		public DataObjectFormVarUpdate()
		{
			Initialize();
		}

		#endregion

		#region Serialization
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public object UpdatedValue { get; set; }

		[DataMember]
		public object ExistingValue { get; set; }

		#endregion

		#region Misc

		private void Initialize()
		{

		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion
	}
}
