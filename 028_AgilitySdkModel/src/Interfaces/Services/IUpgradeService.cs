using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Upgrade;
using DalsaTix.Integration.Common.ErrorHandling;

using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// A contract for the Upgrade service.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IUpgradeService")]
	public interface IUpgradeService
	{
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		StringCollection UpgradeInstallation(string sessionId, UpgradeOptions upgradeOptions);
		
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateServerSettingsForUpgrade(string sessionId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void AddFormReferences(string sessionId);
	}
}
