#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region FieldWarningCollection

    /// <summary>
    /// Class Name: FieldWarningCollection.
    /// Purpose:   This class is to store the FieldWarning data objects in a collection.
    /// </summary>

    public class FieldWarningCollection : BaseCollection<FieldWarnings>
    {
    }
    #endregion //FieldWarningCollection
}
