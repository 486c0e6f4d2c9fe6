/*
 * Result codes for a system resources check, where zero means success.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public enum SystemResourcesCheckCode
    {
        Success = 0,
        LowDiskSpace = 1
    }
}
