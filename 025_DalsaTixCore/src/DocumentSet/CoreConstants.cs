namespace DalsaTix.Core
{
    using DalsaTix.Core.Model.Constants;

    /// <summary>
    /// Names the core logic matches in stored data: the sub-field names of a document set rule
    /// column group.
    /// </summary>
    public static class CoreConstants
    {
        public const string DocumentSetRuleTextNamePart = DocumentSetConstants.DefaultRuleTextFieldName;

        public const string DocumentSetRuleExitIfTruePart = DocumentSetConstants.DefaultExitIfTrueFieldName;

        public const string DocumentSetRuleContinueIfFalsePart = DocumentSetConstants.DefaultContinueIfFalseFieldName;

        public const string DocumentSetRuleCommentPart = DocumentSetConstants.DefaultCommentFieldName;
    }
}
