/*
 * Converts compiler results into a collection of validation errors capped at ten entries.
 */
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Agility.Common.Validation;
using DalsaTix.Common.Assemblies;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Dot Net script validation error collection.
	/// </summary>
	[CollectionDataContract]
	public class DotNetScriptValidationErrorCollection : BaseCollection<DotNetScriptValidationError>
	{
		/// <summary>
		/// Copies the first errors from compilationResults in enumeration order. With 3 errors it
		/// returns 3 entries, with 25 it returns only 10, and with none it returns an empty
		/// collection. FileName is not copied, so it stays unset on each entry.
		/// </summary>
		public static DotNetScriptValidationErrorCollection PopulateErrors(CompilationResults compilationResults)
		{
			ArgumentValidator.ValidateForNotNull(nameof(compilationResults), compilationResults);
			var errors = new DotNetScriptValidationErrorCollection();
			int numberOfErrorPopulation = 0;
			if (compilationResults.Errors.Count > 0)
			{
				if (compilationResults.Errors.Count < 10)
				{
					numberOfErrorPopulation = compilationResults.Errors.Count;
				}
				else
				{
					numberOfErrorPopulation = 10;
				}

				var enumerator = compilationResults.Errors.GetEnumerator();

				for (int i = 0; i < numberOfErrorPopulation; i++)
				{
					DotNetScriptValidationError error = new DotNetScriptValidationError();
					// MoveNext must run before Current is read, so the first pass lands on the
					// first error.
					enumerator.MoveNext();
					CompilationErrorInfo compilationErrorInfo = enumerator.Current;
					error.IsWarning = compilationErrorInfo.IsWarning;
					error.ErrorNumber = compilationErrorInfo.ErrorNumber;
					error.ErrorText = compilationErrorInfo.ErrorText;
					error.Line = compilationErrorInfo.Line;
					error.Column = compilationErrorInfo.Column;
					errors.Add(error);
				}

			}
			return errors;
		}
	}
}
