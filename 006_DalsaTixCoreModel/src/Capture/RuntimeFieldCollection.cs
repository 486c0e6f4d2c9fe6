using Agility.Common.Validation;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	///     A collection of runtime fields.
	/// </summary>
	[CollectionDataContract]
	public class RuntimeFieldCollection : BaseCollection<RuntimeField>
	{
		/// <summary>
		/// Gets the <see cref="RuntimeFieldIdentity"/> collection from <see cref="RuntimeField"/> collection.
		/// </summary>
		/// <returns>Returns the run time field identity collection.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be a method")]
		public RuntimeFieldIdentityCollection GetRuntimeFieldIdentityCollection()
		{
			var collection = new RuntimeFieldIdentityCollection();
			// Only Id, TableColumn, TableRow and Name are carried over into new identity objects,
			// so changing them later does not touch the source fields.
			collection.AddRange(this.Select(field => new RuntimeFieldIdentity
			{
				Id = field.Id,
				TableColumn = field.TableColumn,
				TableRow = field.TableRow,
				Name = field.Name
			}));
			return collection;
		}
	}
}
