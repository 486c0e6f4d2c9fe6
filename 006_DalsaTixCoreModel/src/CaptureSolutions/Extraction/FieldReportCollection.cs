#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region FieldReportCollection

    /// <summary>
    /// Class Name: FieldReportCollection.
    /// Purpose:   This class is to store the FieldReport data objects in a collection.
    /// </summary>

    public class FieldReportCollection : BaseCollection<FieldReport>
    {
    }
    #endregion // FieldReportCollection

}
