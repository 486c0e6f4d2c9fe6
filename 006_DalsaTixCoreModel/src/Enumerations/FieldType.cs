namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Type codes of a runtime capture field (RuntimeFieldData.FieldType); the values are those of
    /// the document services' field type, which RuntimeFieldData stores as a short.
    /// </summary>
    public static class FieldType
    {
        public const short Unspecified = 0;
        public const short String = 1;
        public const short Numeric = 2;
        public const short Number = Numeric;
        public const short Decimal = Numeric;
        public const short Date = 3;
        public const short Table = 4;
        public const short Boolean = 5;
        public const short Text = 10;
        public const short Double = Numeric;
        public const short Float = Double;
        public const short List = 17;
        public const short TextBlock = 18;
    }
}
