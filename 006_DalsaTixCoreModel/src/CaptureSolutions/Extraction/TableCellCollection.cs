#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region TableCellCollection

    /// <summary>
    /// Class Name: TableCellCollection.
    /// Purpose:   This class is to store the TableCell data objects in a collection.
    /// </summary>

    public class TableCellCollection : BaseCollection<TableCell>
    {
    }
    #endregion // TableCellCollection

}
