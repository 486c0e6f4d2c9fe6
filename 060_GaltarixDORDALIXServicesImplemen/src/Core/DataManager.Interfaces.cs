namespace Galtarix.DORDALIX.DataManager.Interfaces
{
    public interface IDeviceDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device GetDeviceByUniqueID(params object[] a);
        global::DummyNs.D__IDeviceDAO__GetLicensedDeviceCounts GetLicensedDeviceCounts(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device GetDeviceByMACAddress(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device GetDeviceByHostname(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device GetDeviceByIPAddress(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device Get(params object[] a);
        global::DummyNs.D__IDeviceDAO__Refresh Refresh(params object[] a);
        global::DummyNs.D__IDeviceDAO__Delete Delete(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device Update(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Device Insert(params object[] a);
        global::DummyNs.D__IDeviceDAO__UpdateAccessedTime UpdateAccessedTime(params object[] a);
    }

    public interface IShortcutDAO
    {
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsByDestination(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut GetByName(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut UpdateWithMerge(params object[] a);
        global::System.Collections.Generic.Dictionary<global::System.Guid, global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsAssignedToGroups(params object[] a);
        global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetAllServerShortcutsOrderByName(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetAll(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut Update(params object[] a);
        global::DummyNs.D__IShortcutDAO__GetByGlobalIDs GetByGlobalIDs(params object[] a);
        global::DummyNs.D__IShortcutDAO__DeletePersonalShortcutsByParent DeletePersonalShortcutsByParent(params object[] a);
        global::DummyNs.D__IShortcutDAO__DeleteByPrimaryKey DeleteByPrimaryKey(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut Get(params object[] a);
        global::DummyNs.D__IShortcutDAO__GetShortcutsAssignedToUser GetShortcutsAssignedToUser(params object[] a);
    }

    public interface IDestinationDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination Get(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination UpdateWithMerge(params object[] a);
        global::DummyNs.D__IDestinationDAO__DeleteByPrimaryKey DeleteByPrimaryKey(params object[] a);
        global::DummyNs.D__IDestinationDAO__GetAllOrderByName GetAllOrderByName(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination GetByName(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination> GetByGlobalIDs(params object[] a);
        global::System.Collections.Generic.Dictionary<global::System.Guid, global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination> GetDestinationsAssignedToGroups(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination> GetAll(params object[] a);
        global::DummyNs.D__IDestinationDAO__Update Update(params object[] a);
        global::DummyNs.D__IDestinationDAO__GetDestinationsAssignedToUser GetDestinationsAssignedToUser(params object[] a);
    }

    public interface ICustomVrsMappingDAO
    {
        global::Galtarix.DORDALIX.Services.Implementation.CustomVRS.CustomVrsMapping SearchByVendorAndModel(params object[] a);
    }

    public interface IDeviceSessionDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Security.DeviceSession GetDeviceSessionByDeviceID(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Security.DeviceSession GetDeviceSessionByUniqueID(params object[] a);
    }

    public interface IJobHistoryDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistory GetByJobUniqueID(params object[] a);
        global::DummyNs.D__IJobHistoryDAO__InsertOrUpdate InsertOrUpdate(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistory> GetItemsByDeviceID(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistory> GetItemsBySource(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistory> GetItemsByUser(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistory> GetItemsByUserBySource(params object[] a);
        global::DummyNs.D__IJobHistoryDAO__Delete Delete(params object[] a);
    }

    public interface IPackageDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Package GetByName(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Package UpdateWithMerge(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Package Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Package Get(params object[] a);
        global::DummyNs.D__IPackageDAO__Delete Delete(params object[] a);
        global::DummyNs.D__IPackageDAO__GetAllOrderByName GetAllOrderByName(params object[] a);
    }

    public interface IPageCollectionDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection Get(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection> GetPageCollectionsByTransactionID(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection CreateNewModelObject(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection Insert(params object[] a);
    }

    public interface IPageDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Document.Page Get(params object[] a);
        global::DummyNs.D__IPageDAO__Delete Delete(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.Page CreateNewModelObject(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.Page Insert(params object[] a);
        global::DummyNs.D__IPageDAO__Update Update(params object[] a);
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Document.Page> GetByGlobalIDs(params object[] a);
    }

    public interface IPartialPageDAO
    {
        global::DummyNs.D__IPartialPageDAO__Insert Insert(params object[] a);
        global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Document.PartialPage> GetPartialsForTransaction(params object[] a);
        global::DummyNs.D__IPartialPageDAO__DeleteByTransactionID DeleteByTransactionID(params object[] a);
    }

    public interface IProfileDAO
    {
        global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Profile> GetAll(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Profile GetDefaultProfile(params object[] a);
    }

    public interface IRoleDAO
    {
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.Role> GetAll(params object[] a);
        global::DummyNs.D__IRoleDAO__Update Update(params object[] a);
        global::System.Collections.Generic.Dictionary<global::System.Guid, global::Galtarix.DORDALIX.DataModel.Common.Setup.Role> GetRolesAssignedToGroups(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Role Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Role Get(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Setup.Role UpdateWithMerge(params object[] a);
        global::DummyNs.D__IRoleDAO__DeleteByPrimaryKey DeleteByPrimaryKey(params object[] a);
        global::DummyNs.D__IRoleDAO__GetRolesAssignedToUser GetRolesAssignedToUser(params object[] a);
    }

    public interface ISyncHistoryDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Process.SyncHistory GetSyncHistory(params object[] a);
        global::DummyNs.D__ISyncHistoryDAO__SaveOrUpdate SaveOrUpdate(params object[] a);
    }

    public interface ITransactionDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Document.Transaction GetTransactionByUniqueID(params object[] a);
        global::DummyNs.D__ITransactionDAO__Delete Delete(params object[] a);
        global::DummyNs.D__ITransactionDAO__Update Update(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.Transaction Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.Transaction CreateNewModelObject(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Document.Transaction Get(params object[] a);
    }

    public interface IUserInfoDAO
    {
        global::DummyNs.D__IUserInfoDAO__Delete Delete(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Security.UserInfo CreateNewModelObject(params object[] a);
        global::DummyNs.D__IUserInfoDAO__Insert Insert(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Security.UserInfo GetByUserID(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Security.UserInfo GetByIdentity(params object[] a);
    }

    public interface IUserSessionDAO
    {
        global::Galtarix.DORDALIX.DataModel.Common.Security.UserSession GetUserSessionByUniqueID(params object[] a);
        global::DummyNs.D__IUserSessionDAO__Update Update(params object[] a);
    }
}
