namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security
{
    public class AdminDestinationConfigRequest
    {
        public global::DummyNs.D__AdminDestinationConfigRequest__DestinationType DestinationType { get; set; }
        public global::DummyNs.D__AdminDestinationConfigRequest__Fields Fields { get; set; }
        public global::DummyNs.D__AdminDestinationConfigRequest__CurrentField CurrentField { get; set; }
    }

    public class AdminDestinationConfigResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::DummyNs.D__AdminDestinationConfigResponse__AllowCustomExportSettings AllowCustomExportSettings { get; set; }
        public global::DummyNs.D__AdminDestinationConfigResponse__AllowEVRSExportSettings AllowEVRSExportSettings { get; set; }
        public global::DummyNs.D__AdminDestinationConfigResponse__AllowSetupCredentials AllowSetupCredentials { get; set; }
    }

    public class AdminDestinationCreateRequest
    {
        public global::DummyNs.D__AdminDestinationCreateRequest__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminDestinationCreateRequest__ScanSettings ScanSettings { get; set; }
        public global::DummyNs.D__AdminDestinationCreateRequest__ExportSettings ExportSettings { get; set; }
        public string CustomIcon { get; set; }
        public global::DummyNs.D__AdminDestinationCreateRequest__AssociatedGroups AssociatedGroups { get; set; }
        public global::DummyNs.D__AdminDestinationCreateRequest__AssociatedProfiles AssociatedProfiles { get; set; }
        public global::DummyNs.D__AdminDestinationCreateRequest__Fields Fields { get; set; }
    }

    public class AdminDestinationInfoResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination AdminObject { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__DestinationTypes DestinationTypes { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__Fields Fields { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__AvailableProfiles AvailableProfiles { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__AssociatedProfiles AssociatedProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AvailableGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__ScanSettings ScanSettings { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__ExportSettings ExportSettings { get; set; }
        public string CustomIcon { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__AllowCustomExportSettings AllowCustomExportSettings { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__AllowEVRSExportSettings AllowEVRSExportSettings { get; set; }
        public global::DummyNs.D__AdminDestinationInfoResponse__AllowSetupCredentials AllowSetupCredentials { get; set; }
    }

    public class AdminDestinationType
    {
    }

    public class AdminDestinationUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination AdminObject { get; set; }
        public global::DummyNs.D__AdminDestinationUpdateRequest__ExportSettings ExportSettings { get; set; }
        public global::DummyNs.D__AdminDestinationUpdateRequest__Fields Fields { get; set; }
        public global::DummyNs.D__AdminDestinationUpdateRequest__ScanSettings ScanSettings { get; set; }
        public string CustomIcon { get; set; }
        public global::DummyNs.D__AdminDestinationUpdateRequest__AssociatedGroups AssociatedGroups { get; set; }
        public global::DummyNs.D__AdminDestinationUpdateRequest__AssociatedProfiles AssociatedProfiles { get; set; }
    }

    public class AdminGroup
    {
    }

    public class AdminRole
    {
    }

    public class AdminUser
    {
    }
}
