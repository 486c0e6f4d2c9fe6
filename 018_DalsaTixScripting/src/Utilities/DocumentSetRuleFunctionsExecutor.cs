using DalsaTix.Scripting.Utilities;

namespace DalsaTix.Scripting.Utilities
{
	/// <summary>
	/// Utility Macro class that has helper methods to validate data inside a document set.
	/// </summary>
	/// <remarks>
	/// This class has methods that can be used to execute code to validate data that is
	/// part of a document set being saved inside a Content Library or Gallery.
	/// </remarks>
	public static partial class DocumentSetRuleFunctionsExecutor
	{
		/// <summary>
		/// Ensures that the specified condition is met for the given set of documents passed in.
		/// </summary>
		/// <param name="documentSetVariable">A document set variable containing the documents to operate on.</param>
		/// <param name="variableValue">The value to use as part of the executing condition.</param>
		/// <param name="comparisonOperator">The operator to use e.g. =, !=.</param>
		public static bool ExecuteDocumentSetRule(dynamic documentSetVariable, dynamic variableValue, string comparisonOperator)
		{
			// Stays false when either argument is null, so a missing set or value counts as not
			// matching instead of being evaluated.
			bool documentsMatch = false;

			//Validate the operator
			IsValidComparisonOperator(comparisonOperator);

			// The operator check runs before this test, so it applies even when the set or value
			// is null.
			if (documentSetVariable != null && variableValue != null)
			{
				// Validate parameters
				ValidateMethodParameters(documentSetVariable, comparisonOperator, variableValue, 0, false);

				// Validate the documents provided
				documentsMatch = InternalExecuteDocumentSetRule(documentSetVariable, variableValue, comparisonOperator);
			}

			// Return result
			return documentsMatch;
		}
		/// <summary>
		/// Ensures the specified condition is met for the list of documents passed in.
		/// </summary>
		/// <param name="field">The fields to evaluate.</param>
		/// <param name="fieldOperator">The operator to use i.e "=".</param>
		/// <param name="value">The value to that is being tested against.</param>
		/// <param name="numberOfDocuments">(optional) A positive integer to test against each document.</param>
		public static bool Unique(dynamic field, string fieldOperator, dynamic value, int numberOfDocuments = 0)
		{
			// Stays false when the field or value is null; no uniqueness check is run then.
			bool documentsAreUnique = false;

			//Validate the operator
			IsValidComparisonOperator(fieldOperator);

			// After validation, for any operator other than "=", a count of zero means "all
			// documents": with five documents and zero passed, five is used. A nonzero count is
			// kept as given, and with "=" a zero is passed through unchanged.
			if (field != null && value != null)
			{
				// Validate parameters
				ValidateMethodParameters(field, fieldOperator, value, numberOfDocuments, true);

				//Default the number of documents to the length of the passed documents
				if (fieldOperator != "=")
					numberOfDocuments = numberOfDocuments != 0 ? numberOfDocuments : field.Length;

				// Validate the number of documents provided
				documentsAreUnique = InternalUnique(field, fieldOperator, value, numberOfDocuments);
			} 

			// Return result
			return documentsAreUnique;
		}
	}

}
