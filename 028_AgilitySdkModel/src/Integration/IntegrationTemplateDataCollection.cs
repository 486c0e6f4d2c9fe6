namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    ///  Creates a collection of Integration template data
    /// </summary>
    /// <remarks>
    /// Extends BaseCollection.
    /// </remarks>
    [CollectionDataContract(Name = "IntegrationTemplateDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationTemplateDataCollection : BaseCollection<IntegrationTemplateData, DalsaTix.Core.Model.Integration.IntegrationTemplateData>
    {
    }
}
