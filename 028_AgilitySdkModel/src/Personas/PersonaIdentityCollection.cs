namespace Agility.Sdk.Model.Personas
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Personas.PersonaIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PersonaIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PersonaIdentityCollection : BaseCollection<Agility.Sdk.Model.Personas.PersonaIdentity, DalsaTix.Core.Model.Personas.PersonaIdentity>
    {
    }
}
