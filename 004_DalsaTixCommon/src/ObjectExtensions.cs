namespace DalsaTix.Common
{
    /// <summary>
    /// Null tests written as calls on the value itself (they also work on a null reference).
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsObjectNotNull(this object value)
        {
            return value != null;
        }
    }
}
