/*
 * Typed collection of Page items. It can be built empty or filled from thin-client pages, wrapping
 * each one as a new Page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class PageCollection : BaseCollection<Page>
    {
        public PageCollection()
            : base()
        {
        }

        /// <summary>
        /// A List argument is used as it is, and any other sequence is copied with ToList. A null
        /// argument throws there, though PopulatePages itself skips null.
        /// </summary>
        public PageCollection(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.Page> pages)
        {
            this.PopulatePages((pages as List<Galtarix.CEBPM.ThinClient.DocumentServices.Page>) ?? pages.ToList());
        }

        public void PopulatePages(List<Galtarix.CEBPM.ThinClient.DocumentServices.Page> pages)
        {
            if (pages != null)
            {
                foreach (var p in pages)
                {
                    this.Add(new Page(p));
                }
            }
        }
    }
}
