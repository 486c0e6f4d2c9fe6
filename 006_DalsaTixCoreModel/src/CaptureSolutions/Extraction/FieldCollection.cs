#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region FieldCollection

    /// <summary>
    /// Class Name: FieldCollection.
    /// Purpose:   This class is to store the Field data objects in a collection.
    /// </summary>

    public class FieldCollection : BaseCollection<Field>
    {
    }
    #endregion // FieldCollection
}
