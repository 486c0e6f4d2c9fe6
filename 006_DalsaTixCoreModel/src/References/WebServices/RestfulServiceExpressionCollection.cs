namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// This class represents a collection of RestfulServiceExpression.
    /// </summary>
    public class RestfulServiceExpressionCollection : BaseCollection<RestfulServiceExpression>
    {
    }
}
