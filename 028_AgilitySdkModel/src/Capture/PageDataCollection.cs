/*
 * Collection data contract holding PageData entries, paired through its BaseCollection type
 * arguments with the core PageData model.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class PageDataCollection : BaseCollection<PageData, DalsaTix.Core.Model.Capture.PageData>
  {
    public PageDataCollection()
      : base()
    { }
  }
}
