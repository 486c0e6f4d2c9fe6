/*
 * Runs caller-supplied delegates: Synchronize just invokes its action, while the HandleErrors
 * overloads catch any exception, a PdfLibraryException included, and throw a new
 * PdfLibraryException built from the PdfProcessingError resource and the caught exception.
 */
using System;
using Galtarix.CEBPM.DataLayer.PdfLibrary.Properties;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    internal static class Guard
    {
        public static void Synchronize(Action action)
        {
            action();
        }

        public static void HandleErrors(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                throw new PdfLibraryException(Resources.PdfProcessingError, ex);
            }
        }

        public static T HandleErrors<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                throw new PdfLibraryException(Resources.PdfProcessingError, ex);
            }
        }
    }
}
