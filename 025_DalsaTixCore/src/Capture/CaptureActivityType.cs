namespace DalsaTix.Core.Capture
{
    using ThinClientActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

    /// <summary>
    /// Capture activity types as the runtime receives them in CommonInfo.ActivityType, on the
    /// document services' values.
    /// </summary>
    public enum CaptureActivityType : short
    {
        Index = ThinClientActivityType.Indexing,
        Review = ThinClientActivityType.DocumentReviewActivity,
        Validation = ThinClientActivityType.ValidationActivity
    }
}
