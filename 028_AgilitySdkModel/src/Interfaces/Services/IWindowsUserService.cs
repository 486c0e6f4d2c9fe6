using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Agility.Sdk.Model.Users;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// A contract for the Windows User service.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IWindowsUserService")]
	public interface IWindowsUserService
	{
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session2 LogOnWithWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1024:UsePropertiesWhereAppropriate",
			Justification = "Properties not required.")]	
		[OperationContract]
		string GetWindowsUser();
	}
}
