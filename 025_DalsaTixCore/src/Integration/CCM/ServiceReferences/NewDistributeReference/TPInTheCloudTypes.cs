namespace DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class requestinfo {
    }
}
