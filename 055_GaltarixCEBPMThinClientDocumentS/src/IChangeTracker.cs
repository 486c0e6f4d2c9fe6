/*
 * Contract for a dirty flag read through IsDirty; SetDirty with no argument passes true.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal interface IChangeTracker
    {
        bool IsDirty { get; }

        void SetDirty(bool flag = true);

        void ResetDirty();
    }
}
