#pragma warning disable 1591

namespace DalsaTix.Core.Integration
{
	
	[System.Runtime.Serialization.DataContractAttribute]
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	public enum norvofen_frequencyState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	[System.Runtime.Serialization.DataContractAttribute]
	public enum gb_userleaveinformationState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.Runtime.Serialization.DataContractAttribute]
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	public enum gb_useremploymentinfoState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.Runtime.Serialization.DataContractAttribute]
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	public enum norvofen_fundState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	[System.Runtime.Serialization.DataContractAttribute]
	public enum norvofen_advisorState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.Runtime.Serialization.DataContractAttribute]
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	public enum norvofen_executiveState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
	
	[System.Runtime.Serialization.DataContractAttribute]
	[System.CodeDom.Compiler.GeneratedCode("CrmSvcUtil", "5.0.9688.583")]
	public enum gb_userleaveState
	{
		
		[System.Runtime.Serialization.EnumMember]
		Active = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
	}
}

#pragma warning restore 1591
