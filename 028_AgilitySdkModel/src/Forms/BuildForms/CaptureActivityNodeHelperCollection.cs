namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Forms.Controls;

    /// <summary>
    /// Defines a strongly typed list of CaptureActivityNodeHelper.
    /// </summary>
    [CollectionDataContract(Name = "CaptureActivityNodeHelperCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CaptureActivityNodeHelperCollection : BaseCollection<CaptureActivityNodeHelper, DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelper>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CaptureActivityNodeHelperCollection()
        {
        }
    }
}
