namespace DalsaTix.Scripting.ScriptAssembly
{

#region Using Namespaces
   using System;
   #endregion

   /// <summary>
   /// This attribute class is used to identify the method in the compiled assembly
   /// that need to be executed from the start. This method should contain only one input
   /// argument ScriptParameters and should be declared as public.
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    [System.Security.SecuritySafeCritical]
   public sealed class StartMethodAttribute : Attribute
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="T:StartMethodAttribute"/> class.
      /// </summary>
      public StartMethodAttribute()
      {
      }
   }
}
