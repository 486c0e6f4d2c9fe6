namespace Galtarix.Common.Destinations
{
}
