/*
 * Supplies a Unity interception matching rule that matches every member, so a policy using it
 * applies its call handlers to all intercepted methods.
 */
using Unity.Interception.PolicyInjection.MatchingRules;
using Unity;

namespace DalsaTix.Common.Logging
{
	using System.Reflection;
	using System.Security;
	
	/// <summary>
	/// A matching rule that always returns true.
	/// </summary>
	[SecurityCritical]
	public class AlwaysMatchingRule : IMatchingRule
	{
		#region Constructors

		[InjectionConstructor]
		public AlwaysMatchingRule()
		{
		}

		#endregion

		#region Methods
		
		[SecurityCritical]
		public bool Matches(MethodBase member)
		{
			// The member is never inspected, so any MethodBase, even null, matches.
			return true;
		}
		
		#endregion
	}
}
