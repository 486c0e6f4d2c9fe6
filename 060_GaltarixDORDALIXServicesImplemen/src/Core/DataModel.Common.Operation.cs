namespace Galtarix.DORDALIX.DataModel.Common.Operation
{
    public class OperationAuditBase
    {
    }
}
