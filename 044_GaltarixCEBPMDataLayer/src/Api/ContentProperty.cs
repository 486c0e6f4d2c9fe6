namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Content property codes as stored with a field (a field's type is kept as a short).
    /// </summary>
    public static class ContentProperty
    {
        /// <summary>Field type codes; the values are those of <see cref="FieldType"/>.</summary>
        public static class eFieldType
        {
            public const short CPT_TABLE = (short)FieldType.Table;
        }
    }
}
