/*
 * Holds the value of one data-model field in an instance, reusing the field identity and type.
 * Nested values go into ObjectFields, and array elements go into ArrayFields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DateTime = System.DateTime;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataObjectField
	{
		public DataObjectField()
		{
            this.Initialize();
		}

		[DataMember]
		public DataModelFieldIdentity Identity { get; set; }
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "ok")]
		[DataMember]
		public DataModelFieldType Type { get; set; }
		/// <summary>
		/// This is stored as object, so its runtime type is whatever the caller or serializer
		/// supplies; Type is not checked against it.
		/// </summary>
		[DataMember]
		public object Value { get; set; }
		[DataMember]
		public DataObjectFieldCollection ObjectFields { get; set; }
		[DataMember]
		public DataObjectArrayFieldCollection ArrayFields { get; set; }
		[DataMember]
		public bool IsUnnamed { get; set; }
		[DataMember]
		public bool IsDefaultValueNull { get; set; }
		/// <summary>
		/// Value and Type keep their defaults here; the two nested collections start empty so
		/// callers can add to them directly.
		/// </summary>
		private void Initialize()
		{
			this.Identity = new DataModelFieldIdentity();
			this.ObjectFields = new DataObjectFieldCollection();
			this.ArrayFields = new DataObjectArrayFieldCollection();
			this.IsDefaultValueNull = false;
		}
}
}
