namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumnCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TableCaptureControlColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableCaptureControlColumnCollection : BaseCollection<Agility.Sdk.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn, DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn>
    {
    }
}
