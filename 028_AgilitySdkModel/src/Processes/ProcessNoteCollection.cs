namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessNoteCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessNoteCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessNoteCollection : BaseCollection<Agility.Sdk.Model.Processes.ProcessNote, DalsaTix.Core.Model.Processes.ProcessNote>
    {
    }
}
