namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
}
