namespace Galtarix.DORDALIX.DataModel.WCF.Client
{
    public class ClientButton
    {
        public global::DummyNs.D__ClientButton__StaticIconUri StaticIconUri { get; set; }
        public global::DummyNs.D__ClientButton__IsCoversheet IsCoversheet { get; set; }
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public global::DummyNs.D__ClientButton__FormVersion FormVersion { get; set; }
        public string DisplayName { get; set; }
        public string[] Path { get; set; }
        public string[] DisplayPath { get; set; }
        public string Name { get; set; }
        public string IconUri { get; set; }
        public global::DummyNs.D__ClientButton__ShowNotification ShowNotification { get; set; }
        public global::DummyNs.D__ClientButton__HasValidationScript HasValidationScript { get; set; }
    }
}
