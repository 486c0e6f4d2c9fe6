namespace DalsaTix.Core.Model.Nlp
{
    /// <summary>
    /// Data linked to a named entity, such as an annotation: what it points at and how sure it is.
    /// </summary>
    public interface ILinkedData
    {
        string Target { get; set; }

        double Confidence { get; set; }
    }
}
