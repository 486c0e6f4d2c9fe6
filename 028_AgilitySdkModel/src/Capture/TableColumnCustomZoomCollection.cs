/*
 * A named collection contract for TableColumnCustomZoom items, with the SDK and core item types
 * passed to BaseCollection as its type arguments.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Represents a collection of TableColumnCustomZoom instances
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TableColumnCustomZoomCollection")]
    public class TableColumnCustomZoomCollection : BaseCollection<TableColumnCustomZoom, CoreModel.Capture.TableColumnCustomZoom>
    {
		#region Constructors

		/// <summary>
		/// A collection data contract needs this parameterless constructor so the serializer can
		/// create the collection when reading.
		/// </summary>
		public TableColumnCustomZoomCollection()
            : base()
        {
        }

        #endregion
    }
}
