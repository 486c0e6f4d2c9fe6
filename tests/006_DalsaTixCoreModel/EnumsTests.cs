using DalsaTix.Core.Model.Enumerations;
using Xunit;

namespace Tests.CoreModel
{
    public class EnumsTests
    {
        /// <summary>A manual VB.NET activity's live activity type is ManualVBNet, the type the activity filters ask for.</summary>
        [Fact]
        public void AManualVBNetActivityIsAManualVBNetLiveActivity()
        {
            LiveActivityType type = Enums.GetLiveActivityTypeFromActivityType(ActivityType.VBNetActivity, false, false, false, false, false, false, false, false);

            Assert.Equal(LiveActivityType.ManualVBNet, type);
        }
    }
}
