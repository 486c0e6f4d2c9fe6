namespace Galtarix.DORDALIX.Services.Implementation.Helper
{








}
