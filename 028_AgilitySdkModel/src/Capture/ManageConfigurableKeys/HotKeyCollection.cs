namespace Agility.Sdk.Model.Capture.ManageConfigurableKeys
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Object to hold hotkey collection configured
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "HotKeyCollection")]
    public class HotKeyCollection : BaseCollection<HotKey, DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKey>
    {
    }
}
