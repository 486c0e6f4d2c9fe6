/*
 * Three administrative service interfaces, none of which declares any members.
 */
namespace Galtarix.DORDALIX.Services.Contracts.Administrative
{
    public interface IAdminFormService
    {
    }

    public interface IAdminConsoleService
    {
    }

    public interface IAdminDestinationService
    {
    }
}
