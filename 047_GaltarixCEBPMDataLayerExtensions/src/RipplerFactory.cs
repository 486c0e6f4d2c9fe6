/*
 * Holds one shared IRippler, created lazily as a Rippler unless SetRippler installed a substitute.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
	internal static class RipplerFactory
    {
        private static IRippler _rippler;

        /// <summary>
        /// Passing null makes the next GetRippler create a fresh Rippler.
        /// </summary>
        public static void SetRippler(IRippler substituteRippler)
        {
            _rippler = substituteRippler;
        }

        public static IRippler GetRippler()
        {
            return _rippler ?? (_rippler = new Rippler());
        }
    }
}
