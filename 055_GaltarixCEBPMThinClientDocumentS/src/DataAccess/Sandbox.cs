/*
 * Declares an empty public class with no members.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.DataAccess
{
    public class Sandbox
    {
    }
}
