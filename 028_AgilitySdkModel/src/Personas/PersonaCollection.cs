namespace Agility.Sdk.Model.Personas
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Personas.PersonaCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PersonaCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PersonaCollection : BaseCollection<Agility.Sdk.Model.Personas.Persona, DalsaTix.Core.Model.Personas.Persona>
    {
    }
}
