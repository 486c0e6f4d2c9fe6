namespace DalsaTix.Core.Model.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of persona information objects.
    /// </summary>
    [CollectionDataContract]
    public class PersonaInfoCollection : BaseCollection<PersonaInfo>
    {
    }
}
