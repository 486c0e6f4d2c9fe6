using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Callbacks a caller hands to a folder operation: each one, when set, is run on the folder
    /// just before and just after the change is applied.
    /// </summary>
    public class FolderSdkHandler
    {
        public Action<IFolder> BeforeChangeHandler { get; set; }

        public Action<IFolder> AfterChangeHandler { get; set; }
    }
}
