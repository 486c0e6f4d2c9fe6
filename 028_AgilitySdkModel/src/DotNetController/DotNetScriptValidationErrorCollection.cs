namespace Agility.Sdk.Model.DotNetController
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Integration;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// Dot net script validation error collection.
    /// </summary>
    [CollectionDataContract(Name = "DotNetScriptValidationErrorCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetScriptValidationErrorCollection : BaseCollection<DotNetScriptValidationError, CoreModel.DotNetScriptValidationError>
    {
    }
}
