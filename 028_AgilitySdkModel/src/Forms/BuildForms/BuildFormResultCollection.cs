namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// <see cref="BuildFormResult"/> Collection.
    /// </summary>
    [CollectionDataContract(Name = "BuildFormResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildFormResultCollection : BaseCollection<BuildFormResult, DalsaTix.Core.Model.Forms.BuildForms.BuildFormResult>
    {
    }
}
