/*
 * Names for document set data models, their rule fields and rule target variables.
 * DocumentSetDataModelName formatted with Invoice gives DOCSET_Invoice, which begins with
 * DefaultDocumentSetPrefix.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class DocumentSetConstants
    {
        public const string DocumentSetDataModelName = "DOCSET_{0}";
        public const string DocumentSetDocTypeId = "DOCTYPEID";
        public const string DocumentSetDescription = "DESCRIPTION";
        public const string DefaultDocumentSetPrefix = "DOCSET_";
        public const string DefaultDocumentSetRulesFieldName = "Rules_";
        public const string DefaultRuleTextFieldName = "RULETEXT";
        public const string DefaultExitIfTrueFieldName = "EXITIFTRUE";
        public const string DefaultContinueIfFalseFieldName = "CONTINUEIFFALSE";
        public const string DefaultValidFieldName = "VALID";
        public const string DefaultCountFieldName = "COUNT";
        public const string DefaultCommentFieldName = "COMMENT";
        public const string DefaultValidFieldNameTitle = "Valid";
        public const string DefaultCountFieldNameTitle = "Count";
        public const string DefaultCommentFieldNameTitle = "Comment";
        public const string DefaultRuleMetadataMethodTag = "_DocumentSet";
        /// <summary>
        /// Index 2 gives _DocumentSet_RuleIndex_2, which begins with DefaultRuleMetadataMethodTag.
        /// </summary>
        public const string DocumentSetRuleTargetVariableName = "_DocumentSet_RuleIndex_{0}";
        public const string DefaultCaseDocumentSetVariableTitle = "Case.";
    }
}
