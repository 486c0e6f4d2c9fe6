/*
 * Describes one field of a data model: its identity, type, default value, nested sub-fields,
 * scope, decimal precision and display properties. The constructor gives non-null Identity and
 * SubFields, Public scope and zero precision.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelField
	{
		public DataModelField()
		{
            this.Initialize();
		}

		[DataMember]
		public DataModelFieldIdentity Identity { get; set; }
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "ok")]
		[DataMember]
		public DataModelFieldType Type { get; set; }
		/// <summary>
		/// This is typed as object, so any value the serializer can resolve may be stored;
		/// IsDefaultValueNull is a separate flag and is not derived from this value.
		/// </summary>
		[DataMember]
		public object DefaultValue { get; set; }
		[DataMember]
		public DataModelFieldCollection SubFields { get; set; }
		[DataMember]
		public bool IsUnnamed { get; set; }
		[DataMember]
		public DataModelScope Scope { get; set; }
		[DataMember]
		public short DecimalPrecision { get; set; }
		[DataMember]
		public VariableDisplayProperties FieldDisplayProperties { get; set; }
		[DataMember]
		public bool IsDefaultValueNull { get; set; }
		/// <summary>
		/// Type, DefaultValue and FieldDisplayProperties are left unset here. Because there is no
		/// OnDeserializing hook, none of these defaults apply to instances built by
		/// DataContractSerializer.
		/// </summary>
		private void Initialize()
		{
			this.Identity = new DataModelFieldIdentity();
			this.SubFields = new DataModelFieldCollection();
			this.Scope = DataModelScope.Public;
			this.DecimalPrecision = 0;
			this.IsDefaultValueNull = false;
		}
	}
}
