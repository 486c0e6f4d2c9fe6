#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents a collection of custom note types.
    /// </summary>
    [CollectionDataContract()]
    public class NoteTypeCollection : BaseCollection<NoteType>
    {
        #region Constructors

        #endregion
    }
}
