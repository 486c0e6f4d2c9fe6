/*
 * Base contract that the six integrator interfaces extend, each adding DoMoreWork.
 */
namespace DalsaTix.Core.Model.Interfaces.Integration
{
    public interface IIntegrator
    {
        void DoWork();
    }
}
