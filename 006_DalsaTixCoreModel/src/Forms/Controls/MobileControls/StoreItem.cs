/*
 * Defines data-contract types for a named, typed store item and its identity. Each type sets its
 * defaults in Initialize, which runs from both the constructor and the OnDeserializing hook,
 * because the data contract serializer builds objects without running constructors. Members
 * missing from a payload therefore keep those defaults.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	[DataContract(Name = "StoreItem")]
	public class StoreItem
	{
		public StoreItem()
		{
			Initialize();
		}

		#region DataMembers

		[DataMember]
		public StoreItemIdentity Identity { get; set; }

		[DataMember(Name = "Name")]
		public string Name { get; set; }

		[DataMember(Name = "DataType")]
		public string DataType { get; set; }

		#endregion

		#region Private Methods
		private void Initialize()
		{
			// Identity, Name and DataType start non-null, so a payload that omits them still
			// leaves usable values.
			Identity = new StoreItemIdentity();
			Name = string.Empty;
		    DataType = string.Empty;
		}

		#endregion

		#region DataMember Event Handlers
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}

	[DataContract(Name = "StoreItemIdentity")]
	public class StoreItemIdentity
	{
		public StoreItemIdentity()
		{
			Initialize();
		}

		#region DataMembers

		[DataMember]
		public string Id { get; set; }

		#endregion

		#region Instance Methods

		public override string ToString()
		{
			// A null Id is formatted as empty, giving "Id:". The invariant culture keeps the text
			// the same on every machine.
			return String.Format(CultureInfo.InvariantCulture, "Id:{0}", Id);
		}

		#endregion

		#region Private Methods
		private void Initialize()
		{
		}

		#endregion

		#region DataMember Event Handlers
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
