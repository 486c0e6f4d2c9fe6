namespace Galtarix.DORDALIX.Services.Implementation.Legacy.Util
{
}
