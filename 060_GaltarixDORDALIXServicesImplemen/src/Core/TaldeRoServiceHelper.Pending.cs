namespace Galtarix.DORDALIX.DataModel.WCF.Administrative
{
    public class TaldeRoServiceHelper
    {
        public static global::DummyNs.D__TaldeRoServiceHelper__GetAllForms GetAllForms(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__GetSession GetSession(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__TakeActivity TakeActivity(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__GetFolderTypeID GetFolderTypeID(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__GetDocumentTypeID GetDocumentTypeID(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__CheckErrorConditions CheckErrorConditions(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoServiceHelper__GetEventName GetEventName(params object[] a) { return null; }
    }
}
