namespace Galtarix.Common.Destinations
{
    public interface IDestination2
    {
        bool AllowCustomExportSettings { get; set; }
        bool AllowEVRSExportSettings { get; set; }
        global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> GetConnectionFields(params object[] a);
        bool Connect(params object[] a);
        global::DummyNs.D__IDestination2__Disconnect Disconnect(params object[] a);
        string connectError { get; set; }
        bool ValidateOnSubmission { get; set; }
        global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> GetRuntimeFields(params object[] a);
        bool WasScript { get; set; }
        global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> DoValidateOnSubmission(params object[] a);
    }
}
