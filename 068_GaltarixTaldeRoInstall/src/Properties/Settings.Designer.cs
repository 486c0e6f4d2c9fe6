using System.Runtime.CompilerServices;
using System.Configuration;
using System.CodeDom.Compiler;

namespace Galtarix.TaldeRo.Install.Properties
{
  [GeneratedCode( "Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0" )]
  [CompilerGenerated]
  internal sealed class Settings : ApplicationSettingsBase
  {
    private static Settings defaultInstance = ( Settings ) SettingsBase.Synchronized( ( SettingsBase ) new Settings() );

    public static Settings Default
    {
      get
      {
        return Settings.defaultInstance;
      }
    }
  }
}
