namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// The kinds of report fields (FieldType) that the report SQL generator tells apart; the generator
    /// also lists kind 3 by its number beside them, so none of these is 3.
    /// </summary>
    internal static class Constants
    {
        public const int STANDARD_FIELDS = 0;
        public const int CALCULATED_FIELDS = 1;
        public const int FORMULA_FIELDS = 2;
        public const int EXPRESSION_FIELDS = 9;
        public const int EXTERNAL_FIELDS = 4;
        public const int COMPLEX_LOOKUP_FIELDS = 5;
        public const int CHECKLIST_FIELDS = 6;
        public const int EXTENDED_FIELDS = 7;
        public const int EXTENDED_TYPED_FIELDS = 8;
    }
}
