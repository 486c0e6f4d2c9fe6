namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    ///  Creates a collection of Integration template data
    /// </summary>
    /// <remarks>
    /// Extends BaseCollection.
    /// </remarks>
    [CollectionDataContract(Name = "IntegrationTemplateDataCollection", Namespace = SchemaNames.SDKNamespace)]
    public class IntegrationTemplateDataCollection : BaseCollection<IntegrationTemplateData, Server.Core.Model.Integration.IntegrationTemplateData>
    {
    }
}
