namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Justifications given where a code analysis rule is suppressed.
    /// </summary>
    public static class ValidationMessages
    {
        public const string ExcessiveComplexity = "The method follows the structure of the form definition it reads.";
    }
}
