namespace Agility.Sdk.Model
{
    /// <summary>
    /// Makes the ids of new SDK objects, in the same form as the core model's ids.
    /// </summary>
    public static class GuidGenerator
    {
        /// <summary>
        /// Returns a new id: a GUID as 32 upper-case hex digits.
        /// </summary>
        public static string GenerateGuid()
        {
            return DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
        }
    }
}
