namespace Galtarix.DORDALIX.DataModel.Helpers.Resources
{
    public class DataModelHelperResources
    {
    }
}
