namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Integration;

    /// <summary>
    /// The s d k capture profile identity collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CaptureProfileIdentityCollection")]
    public class CaptureProfileIdentityCollection : BaseCollection<CaptureProfileIdentity, DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentity>
    { 
    }
}
