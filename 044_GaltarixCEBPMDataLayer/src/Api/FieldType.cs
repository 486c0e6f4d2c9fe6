namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Kind of value a field holds.
    /// </summary>
    public enum FieldType
    {
        /// <summary>No type given; also means "any type" in searches.</summary>
        Unspecified = 0,
        String = 1,
        Numeric = 2,
        Date = 3,
        Boolean = 5,
        Table = 4,

        /// <summary>A signature field.</summary>
        FIELD_SIGNATURE = 6,

        /// <summary>A field holding binary data.</summary>
        Blob = 7,

        /// <summary>A field of any other kind.</summary>
        Other = 8,

        /// <summary>The same as <see cref="Date"/>.</summary>
        FIELD_DATETIME = Date,

        /// <summary>The same as <see cref="Numeric"/>.</summary>
        FIELD_DOUBLE = Numeric,

        /// <summary>The same as <see cref="Numeric"/>.</summary>
        Number = Numeric,

        /// <summary>The same as <see cref="Boolean"/>.</summary>
        FIELD_BOOLEAN = Boolean,

        /// <summary>An image field.</summary>
        Image = 9,

        /// <summary>A text field.</summary>
        Text = 10,

        /// <summary>A field holding several values.</summary>
        Array = 11,

        /// <summary>A whole number field.</summary>
        IntegerField = 12,

        /// <summary>A currency amount: the same as <see cref="Numeric"/>.</summary>
        Currency = Numeric,

        /// <summary>The same as <see cref="Numeric"/>.</summary>
        NumberField = Numeric,

        /// <summary>The same as <see cref="Date"/>.</summary>
        DateField = Date,

        /// <summary>The same as <see cref="Boolean"/>.</summary>
        CheckBox = Boolean,
        LongText = 13,
        Binary = 14,
        Choice = 15,
        Double = Numeric,
        List = 17,
        TextBlock = 18,
        FT_TABLE = Table,
    }
}
