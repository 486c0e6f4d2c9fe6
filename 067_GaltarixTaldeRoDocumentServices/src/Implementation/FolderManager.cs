/*
 * Loads a folder through the accessor and wraps it in a Folder, logging the call as a scope. Any
 * failure goes to the generic exception handler with the folder error code and is then rethrown
 * with its original stack trace.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using System;
using FolderLoadOptions = Galtarix.TaldeRo.DocumentServices.Context.FolderLoadOptions;

namespace Galtarix.TaldeRo.DocumentServices.Implementation
{
  static class FolderManager
  {
    internal static Folder GetFolder(IDataAccessor accessor, string folderId, FolderLoadOptions folderLoadOptions)
    {
      using (new ScopeLog("GetFolder: folderId = {0} : lockFlag = {1}", folderId, folderLoadOptions))
      {

        try
        {
          return new Folder(accessor.GetFolder(folderId, folderLoadOptions));
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleGenericException(ex, DSErrorCode.ErrorGetFolerLock, "");
          throw;
        }
      }
    }
  }
}
