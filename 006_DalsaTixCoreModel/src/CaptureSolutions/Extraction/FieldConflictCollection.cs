#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region FieldConflictCollection

    /// <summary>
    /// Class Name: FieldConflictCollection.
    /// Purpose:   This class is to store the FieldConflict data objects in a collection.
    /// </summary>

    public class FieldConflictCollection : BaseCollection<FieldConflict>
    {
    }
    #endregion // FieldConflictCollection
}
