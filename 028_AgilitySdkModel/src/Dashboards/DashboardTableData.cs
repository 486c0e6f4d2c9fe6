using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Enum = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Represents dashboard table data.
	/// </summary>
	[DataContract(Name = "DashboardTableData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DashboardTableData : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardTableData>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the data type enumeration.
		/// </summary>
		[DataMember]
		public Enum.DataType DataTypeEnum { get; set; }

		/// <summary>
		/// Gets or sets a dashboard table data column collection.
		/// </summary>
		[DataMember]
		public DashboardTableDataColumnCollection HeaderEnums { get; set; }

		/// <summary>
		/// Gets or sets a dashboard table data row collection.
		/// </summary>
		[DataMember]
		public DashboardTableDataRowCollection Rows { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public DashboardTableData()
		{
			// Both collections start empty so conversion can iterate them without null checks; an
			// SDK object built this way converts to a core object with no headers and no rows.
			this.HeaderEnums = new DashboardTableDataColumnCollection();
			this.Rows = new DashboardTableDataRowCollection();
		}

		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Gets or sets an <see cref="System.Runtime.Serialization.ExtensionDataObject">ExtensionDataObject</see> that contains data that is not recognized as belonging to the data contract.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region ICoreModelConvertible<DashboardTableData> Members

		/// <summary>
		/// Converts this SDK type to its core model counterpart.
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Dashboards.DashboardTableData ConvertToCoreModel()
		{
			var coreModelData = new DalsaTix.Core.Model.Dashboards.DashboardTableData();
			// Items are appended to the collections the core object already holds rather than
			// replacing them, so the result keeps the SDK order of headers and rows.
			foreach (var dashboardTableDataColumn in this.HeaderEnums.ConvertToCoreModel())
			{
				coreModelData.HeaderEnums.Add(dashboardTableDataColumn);
			}
			foreach (var dashboardTableDataRow in this.Rows.ConvertToCoreModel())
			{
				coreModelData.Rows.Add(dashboardTableDataRow);
			}
			return coreModelData;
		}

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardTableData coreModelObject)
        {
			// Only the argument is checked; null header or row collections on the core object are
			// passed on to the collection conversion as they are.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Headers and rows are converted independently, so nothing here checks that each row
			// has as many columns as there are headers.
			this.HeaderEnums.ConvertFromCoreModel(coreModelObject.HeaderEnums);
			this.Rows.ConvertFromCoreModel(coreModelObject.Rows);
        }
        #endregion
    }
}
