/*
 * Runs a delegate and rewraps any exception it throws as a PdfCreatorException, keeping the
 * original as the inner exception, so callers only need to catch one type.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    using System;

    internal static class Guard
    {
        public static void HandleErrors(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                throw new PdfCreatorException("Pdf creation error", ex);
            }
        }

        /// <summary>
        /// Same wrapping for delegates that return a value.
        /// </summary>
        public static T HandleErrors<T>(Func<T> func)
        {
            try
            {
                return func.Invoke();
            }
            catch (Exception ex)
            {
                throw new PdfCreatorException("Pdf creation error", ex);
            }
        }
    }
}
