using System;
namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	/// <summary>
	/// Guarding class used for simplification of access to similar blocks of code.
	/// It provides methods HandleErrors and Synchronize which are used for wrapping
	/// of functions called through interop.
	/// </summary>
	internal static class Guard
	{
		private static readonly object _syncRoot = new object();

		#region Public members

		/// <summary>
		/// Wraps access to the Pdfium library; the action is performed directly
		/// on the calling thread.
		/// </summary>
		/// <param name="action">Action to be performed.</param>
		public static void Synchronize(Action action)
		{
			lock (_syncRoot)
			{
				// The action runs on the calling thread under a shared lock, so Pdfium access is
				// serialised across threads.
				action();
			}
		}

		/// <summary>
		/// Handles Pdfium errors and translates them into exceptions in order to avoid
		/// returning of codes for functional code.
		/// </summary>
		/// <param name="action">Action to be performed.</param>
		public static void HandleErrors(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				// Every exception, including argument and disposal errors raised inside the
				// action, is wrapped, so callers see only PdfLibraryException with the cause as
				// InnerException.
				throw new PdfLibraryException("Pdf processing error", ex);
			}
		}

		/// <summary>
		/// Handles Pdfium errors and translates them into exceptions in order to avoid
		/// returning of codes for functional code.
		/// </summary>
		/// <param name="func">Action to be performed.</param>
		public static T HandleErrors<T>(Func<T> func)
		{
			try
			{
				// Same wrapping as the void overload; the value is returned only when no exception
				// was thrown.
				return func();
			}
			catch (Exception ex)
			{
				throw new PdfLibraryException("Pdf processing error", ex);
			}
		}
		#endregion
	}
}
