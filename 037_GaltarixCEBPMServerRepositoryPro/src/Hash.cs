using System.Globalization;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// The check sum of a project: a 32-bit rolling hash of the check sum seed, started from the
    /// initialisation value, written as an unsigned decimal number.
    /// </summary>
    internal class Hash
    {
        private readonly int _initialization;

        public Hash(int initialization)
        {
            _initialization = initialization;
        }

        public string GenerateHash(string seed)
        {
            unchecked
            {
                uint hash = (uint)_initialization;
                foreach (char c in seed ?? string.Empty)
                {
                    hash = (hash << 5) + hash + c;
                }
                return hash.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
