/*
 * Prefixes, suffixes, lengths and format patterns for jobs, cases, events and complex variable
 * columns. Some values are built from others here: UnderscoreP and UnderscoreC are an underscore
 * plus ProcessScopeSuffix or CaseScopeSuffix.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    public static class JobConstants
    {
        public const int PrimaryEmbeddedProcessCount = 0;
        public const short DependencyIncludeOff = 0;
        public const string TempEventPrefix = "PREFIX";
        /// <summary>
        /// The pre-runtime markers are the non-ASCII characters § and ¶, so text carrying them
        /// needs an encoding that can hold them, such as UTF-8.
        /// </summary>
        public const string PreRuntimeEventPrefix = "§";
        public const string PreRuntimeEventSuffix = "¶";
        public const string TempEventSuffix = "POSTFIX";
        public const string ProcessScopeSuffix = "P";
        public const string CaseScopeSuffix = "C";
        public const string DocumentContainerId = "CC89A4D7034642B194DAE4B2DEF0579E";
        public const string CaseDotPrefix = "Case.";
        public const string CaseUnderscorePrefix = "Case_";
        public const string UnderscoreP = "_P";
        public const string UnderscoreC = "_C";
        public const string UnderscoreDocType = "_DOC_TYPE_";
        public const string RestartAt = "At";
        public const string RestartAfter = "After";
        /// <summary>
        /// Format pattern: 3 gives Successfully processed 3 job(s).
        /// </summary>
        public const string FinishedProcessing = "Successfully processed {0} job(s)";
        public const string JobLanguagePropertyName = "Language";
        public const string JobSourcePropertyName = "Job Source";
        public const string NoJobsToUpgrade = "There are no jobs to be upgraded";
        public const int DocumentUploadInitVariableCount = 2;
        /// <summary>
        /// Maximum lengths; the value 42 equals the length of "_DOC_TYPE_" (10 characters) plus the
        /// 32-character document container id.
        /// </summary>
        public const short CaseReferenceLength = 40;
        public const short EventSourceLength = 40;
        public const short EventNameLength = 40;
        public const short UnderscoreDocTypeDocumentContainerLength = 42;
        /// <summary>
        /// Column patterns: index 3 gives COLUMN3 and Column3Value. COLUMN is upper case and Column
        /// is not, so the two forms do not match each other in case-sensitive comparisons.
        /// </summary>
        public const string ComplexVariableColumnIndex = "COLUMN{0}";
        public const string ColumnString = "Column";
        public const string ColumnColumnValueFormat = "Column{0}Value";

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AllIteration", Justification = "ok")]
        public const short ApplyToAllIterationIndex = 0;
    }
}
