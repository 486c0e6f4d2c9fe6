namespace Agility.Sdk.Model.Capture.ManageConfigurableKeys
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Object to hold hotkey mappings collection configured
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "HotKeyMappingCollection")]
    public class HotKeyMappingCollection : BaseCollection<HotKeyMapping, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>
    {
    }
}
