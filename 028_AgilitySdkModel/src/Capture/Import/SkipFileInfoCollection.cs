namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class represents a collection of SkipFileInfo objects
    /// </summary>
    [CollectionDataContract(Name = "SkipFileInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkipFileInfoCollection : BaseCollection<SkipFileInfo, DalsaTix.Core.Model.Capture.Import.SkipFileInfo>
    {

    }
}
