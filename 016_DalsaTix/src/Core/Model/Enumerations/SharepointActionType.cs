/*
 * Actions that a SharePoint event can trigger, numbered explicitly from 0 to 6.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    public enum SharepointActionType
    {
        CreateNewJob = 0,
        RaiseEvent = 1,
        ChangeState = 2,
        UpdateVariable = 3,
        LocateAndPerformAction = 4,
        CreateNewCase = 5,
        CreateJobInCase = 6
    }
}
