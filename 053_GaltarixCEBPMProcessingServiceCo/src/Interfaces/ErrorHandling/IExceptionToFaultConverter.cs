using System;

namespace Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling
{
    /// <summary>
    /// Gives the detail of the fault that a service returns for an exception.
    /// </summary>
    public interface IExceptionToFaultConverter
    {
        /// <summary>
        /// Returns the fault detail for <paramref name="exception"/>, or null to return no typed fault.
        /// </summary>
        object ConvertExceptionToFaultDetail(Exception exception);
    }
}
