namespace Galtarix.DORDALIX.Services.Contracts
{
    public interface IAdminDeviceService
    {
    }

    public interface IDestinationService
    {
    }

    public interface IDeviceService
    {
    }

    public interface IDordalixUpdateService
    {
    }

    public interface IScanJobService
    {
    }

    public interface IDeviceSessionParameterService
    {
    }
}
