namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    /// <summary>
    ///  Represents a collection of Notes.
    /// </summary>
    [CollectionDataContract]
    public class NoteCollection : BaseCollection<Note>
    {
    }
}
