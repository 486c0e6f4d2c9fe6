using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Galtarix.CEBPM.ThinClient.DocumentServices.UnitTests")]

namespace Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand
{
    /// <summary>
    /// Placeholder type for this namespace; it holds no code.
    /// </summary>
    class NamespaceDoc
    {
    }
}
