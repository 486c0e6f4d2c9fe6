namespace Galtarix.DORDALIX.Services.Implementation
{


}
