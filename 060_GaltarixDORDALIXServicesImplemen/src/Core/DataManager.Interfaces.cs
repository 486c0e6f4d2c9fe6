namespace Galtarix.DORDALIX.DataManager.Interfaces
{
    public interface IDeviceDAO
    {
    }

    public interface IShortcutDAO
    {
    }

    public interface IDestinationDAO
    {
    }

    public interface ICustomVrsMappingDAO
    {
    }

    public interface IDeviceSessionDAO
    {
    }

    public interface IJobHistoryDAO
    {
    }

    public interface IPackageDAO
    {
    }

    public interface IPageCollectionDAO
    {
    }

    public interface IPageDAO
    {
    }

    public interface IPartialPageDAO
    {
    }

    public interface IProfileDAO
    {
    }

    public interface IRoleDAO
    {
    }

    public interface ISyncHistoryDAO
    {
    }

    public interface ITransactionDAO
    {
    }

    public interface IUserInfoDAO
    {
    }

    public interface IUserSessionDAO
    {
    }
}
