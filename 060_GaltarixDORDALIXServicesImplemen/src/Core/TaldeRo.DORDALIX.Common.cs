namespace Galtarix.TaldeRo.DORDALIX.Common
{
}
