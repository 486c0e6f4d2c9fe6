using System;
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface IThinClientService : IDisposable
    {
        BatchEditResults SwapFrontAndBackSides(string docId, string sheetId);

        /// <summary>
        /// One call sets or clears rejection for every listed document.
        /// </summary>
        BatchEditResults UpdateRejectionStates(IList<string> docIds, bool isRejected, string rejectionNote);
    }
}
