namespace Galtarix.DORDALIX.Services.Implementation.Content
{
    public class ContentDocument
    {
    }

    public class ContentPage
    {
    }
}
