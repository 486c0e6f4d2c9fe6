using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of CaptureProjectSetting
    /// </summary>
    [CollectionDataContract(Name = "CaptureProjectSettingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectSettingCollection : BaseCollection<CaptureProjectSetting, CoreModel.Capture.CaptureProjectSetting>
    {
    }
}
