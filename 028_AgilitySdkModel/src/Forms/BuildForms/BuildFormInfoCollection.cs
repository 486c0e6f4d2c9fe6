namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// <see cref="BuildFormInfo"/> Collection.
    /// </summary>
    [CollectionDataContract(Name = "BuildFormInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildFormInfoCollection : BaseCollection<BuildFormInfo, DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo>
    {
    }
}
