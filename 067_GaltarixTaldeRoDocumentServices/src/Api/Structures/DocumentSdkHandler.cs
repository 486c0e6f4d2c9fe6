using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Callbacks a caller hands to a document operation: each one, when set, is run on the
    /// document just before and just after the change is applied.
    /// </summary>
    public class DocumentSdkHandler
    {
        public Action<IDocument> BeforeChangeHandler { get; set; }

        public Action<IDocument> AfterChangeHandler { get; set; }
    }
}
