/*
 * Selects which version to load: newest, newest released, or one given explicitly.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal enum RequestedVersion
    {
        AbsoluteLatest,
        LatestReleased,
        Specific
    }
}
