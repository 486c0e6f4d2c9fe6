/*
 * Hands out a new GarrotixRestCommunicator on every call, typed as IGarrotixCommunicator, so
 * callers never name the concrete class.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.Garrotix;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Integration.Factories
{
    public static class GarrotixCommunicatorFactory
    {
        public static IGarrotixCommunicator CreateCommunicator()
        {
            return new GarrotixRestCommunicator();
        }
    }
}
