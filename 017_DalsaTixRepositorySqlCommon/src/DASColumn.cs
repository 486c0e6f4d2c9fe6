namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Ordinals of the column description that the field queries of the DAS repository return:
    /// name, data type, length, precision, scale, default and nullability, in that order.
    /// </summary>
    internal static class DASColumn
    {
        public const int ColName = 0;
        public const int ColType = 1;
        public const int ColLength = 2;
        public const int ColProperty = 3;
        public const int ColScale = 4;
        public const int ColDefault = 5;
        public const int ColIsNullable = 6;
    }
}
