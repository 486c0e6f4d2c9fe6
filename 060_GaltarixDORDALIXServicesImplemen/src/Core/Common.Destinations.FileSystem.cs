namespace Galtarix.Common.Destinations.FileSystem
{
}
