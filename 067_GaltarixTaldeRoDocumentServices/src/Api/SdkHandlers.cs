using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// Actions an SDK call runs on the data layer document it changes: before the change is applied
    /// and after it (before the document is committed).
    /// </summary>
    public class DocumentSdkHandler
    {
        public Action<IDocument> BeforeChangeHandler { get; set; }

        public Action<IDocument> AfterChangeHandler { get; set; }
    }

    /// <summary>
    /// Actions an SDK call runs on the data layer folder it changes: before the change is applied
    /// and after it (before the folder is committed).
    /// </summary>
    public class FolderSdkHandler
    {
        public Action<IFolder> BeforeChangeHandler { get; set; }

        public Action<IFolder> AfterChangeHandler { get; set; }
    }
}
