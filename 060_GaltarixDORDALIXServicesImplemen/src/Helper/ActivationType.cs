/*
 * Three states for an activation change: none, switching on, or switching off.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    internal enum ActivationType
    {
        NoChange,
        Activating,
        Deactivating
    }
}
