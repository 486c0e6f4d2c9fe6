using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Represents a single dashboard table data row.
	/// </summary>
	[DataContract(Name = "DashboardTableDataRow", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DashboardTableDataRow : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardTableDataRow>
	{
		#region Properties

		/// <summary>
		/// Gets or sets a dashboard column collection.
		/// </summary>
		[DataMember]
		public DashboardColumnCollection Columns { get; set; }

		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public DashboardTableDataRow()
		{
			// The collection starts empty so ConvertToCoreModel can enumerate it at once; a row
			// that is never filled converts to a core row with no columns.
			this.Columns = new DashboardColumnCollection();
		}
		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Gets or sets an <see cref="System.Runtime.Serialization.ExtensionDataObject">ExtensionDataObject</see> that contains data that is not recognized as belonging to the data contract.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region ICoreModelConvertible<DashboardTableDataRow> Members

		/// <summary>
		/// Converts this SDK type to its core model counterpart.
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Dashboards.DashboardTableDataRow ConvertToCoreModel()
		{
			var coreModelData = new DalsaTix.Core.Model.Dashboards.DashboardTableDataRow();
			// Columns are appended in order to the core row's own collection, which keeps the cell
			// order that lines them up with the table headers.
			foreach (var dashboardTableDataColumn in this.Columns.ConvertToCoreModel())
			{
				coreModelData.Columns.Add(dashboardTableDataColumn);
			}
			return coreModelData;
		}

		/// <summary>
		/// Converts from core model.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardTableDataRow coreModelObject)
		{
			// Only the row itself is checked; its column collection goes to the collection
			// conversion as it is, null or not.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
		}

		#endregion
	}

	/// <summary>
	/// Encapsulates a collection of dashboard table row.
	/// </summary>
	[CollectionDataContract(Name = "DashboardTableDataRowCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardTableDataRowCollection : BaseCollection<DashboardTableDataRow, DalsaTix.Core.Model.Dashboards.DashboardTableDataRow>
    {
    }
}
