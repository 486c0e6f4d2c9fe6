using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Personas
{
    [CollectionDataContract]
    public class PersonaCollection : BaseCollection<Persona>
    {
    }
}
