using System.Runtime.CompilerServices;

namespace DORTATEC.Integration.Properties
{

    [CompilerGenerated]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default
        {
            get
            {
                return Settings.defaultInstance;
            }
        }
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
    }
}
