/*
 * Declares an internal class, DORDALIXScanServer, that has no members.
 */
namespace Galtarix.DORDALIX.KonicaMinolta
{
    class DORDALIXScanServer
    { 
    }
}
