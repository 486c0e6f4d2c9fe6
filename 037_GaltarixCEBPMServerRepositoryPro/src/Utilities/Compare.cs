using System;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities
{
    internal static class Compare
    {
        /// <summary>
        /// Compares two guids by value, so "N", dashed, braced and lower or upper case forms of one
        /// guid are equal. Text that is not a guid equals nothing.
        /// </summary>
        public static bool CompareGuids(this string guid1, string guid2)
        {
            return Guid.TryParse(guid1, out var value1) && Guid.TryParse(guid2, out var value2) && value1 == value2;
        }
    }
}
