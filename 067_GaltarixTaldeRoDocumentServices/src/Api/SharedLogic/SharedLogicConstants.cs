/*
 * Holds three internal string constants: the two extension names for field validation results,
 * binary and text, and one further value.
 */
namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic
{
    internal static class SharedLogicConstants
    {
        internal const string ValidationResultsExt = "KTA_FIELD_VALIDATION_RESULTS";
        internal const string TextValidationResultsExt = "KTA_FIELD_TEXT_VALIDATION_RESULTS";
        internal const string NoTextValidationResults = "NO_TEXT_VALIDATION_RESULTS";
    }
}
