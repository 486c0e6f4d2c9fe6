namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    public class TaldeRoDestination
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsForUserOrderByName(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesByName(params object[] a) { return null; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.Category GetCategoryByPath(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesById(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesForUserOrderByName(params object[] a) { return null; }
        public global::DummyNs.D__TaldeRoDestination__GetShortcutsOrderByName GetShortcutsOrderByName(params object[] a) { return null; }
        public global::DummyNs.D__TaldeRoDestination__GetCategoriesOrderByName GetCategoriesOrderByName(params object[] a) { return null; }
    }

    public class TaldeRoScanActivityDestination
    {
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetActivityNameFromFormVersion GetActivityNameFromFormVersion(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetNodeIdFromFormVersion GetNodeIdFromFormVersion(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetEmbeddedProcessCountFromFormVersion GetEmbeddedProcessCountFromFormVersion(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsForUserOrderByName(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__IsValidManufacturer IsValidManufacturer(params object[] a) { return null; }
        public static string BuildGlobalIdString(params object[] a) { return null; }
    }

    public class IntegratedWindowsAuthenticationListener
    {
        public global::DummyNs.D__IntegratedWindowsAuthenticationListener__Negotiate Negotiate(params object[] a) { return null; }
    }

}
