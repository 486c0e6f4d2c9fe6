using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using CoreApi = DalsaTix.Core.Model.Capture.Api;
using CoreInterface = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Typed collection of FieldRegularExpression, paired with the core FieldRegularExpression type
    /// for conversion.
    /// </summary>
    [CollectionDataContract(Name = "FieldRegularExpressionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldRegularExpressionCollection : BaseCollection<FieldRegularExpression, DalsaTix.Core.Model.Capture.FieldRegularExpression>
    {
        public FieldRegularExpressionCollection()
        {
        }
    }
}
