/*
 * Serializable exception type with no message and no extra data.
 */
using System;

namespace Galtarix.CEBPM.CPUServer.Common.Exceptions
{
    [Serializable]
    public class NotPdfPortfolioException : Exception
    {
        public NotPdfPortfolioException()
        {
        }
    }
}
