/*
 * Lets an object be handed an IChangeTracker through one setter.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal interface IChangeNotifier
    {
        void SetChangeTracker(IChangeTracker tracker);
    }
}
