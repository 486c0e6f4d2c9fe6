using System.Runtime.Serialization;

using KCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Ienumerable collection class to maintain image settings
    /// </summary>
    [CollectionDataContract(Name = "ImageSettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImageSettingsCollection : BaseCollection<Model.Forms.Controls.ImageSettings, KCoreModel.Forms.Controls.ImageSettings>
    {
    }
}
