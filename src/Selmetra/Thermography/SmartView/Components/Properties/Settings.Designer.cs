namespace Selmetra.Thermography.SmartView.Components.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisplayNameOnMarkerLabel {
            get {
                return ((bool)(this["DisplayNameOnMarkerLabel"]));
            }
            set {
                this["DisplayNameOnMarkerLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayMaxOnMarkerLabel {
            get {
                return ((bool)(this["DisplayMaxOnMarkerLabel"]));
            }
            set {
                this["DisplayMaxOnMarkerLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayMinOnMarkerLabel {
            get {
                return ((bool)(this["DisplayMinOnMarkerLabel"]));
            }
            set {
                this["DisplayMinOnMarkerLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayAverageOnMarkerLabel {
            get {
                return ((bool)(this["DisplayAverageOnMarkerLabel"]));
            }
            set {
                this["DisplayAverageOnMarkerLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MiddleCenter")]
        public global::System.Drawing.ContentAlignment MarkerTextPlacement {
            get {
                return ((global::System.Drawing.ContentAlignment)(this["MarkerTextPlacement"]));
            }
            set {
                this["MarkerTextPlacement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DisplayPointTempOnMarkerLabel {
            get {
                return ((bool)(this["DisplayPointTempOnMarkerLabel"]));
            }
            set {
                this["DisplayPointTempOnMarkerLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Binary)]
        public global::Selmetra.Thermography.SmartView.Components.IHistory<global::System.Drawing.Color> MarkerColorHistory {
            get {
                IHistory<System.Drawing.Color> colors = ((global::Selmetra.Thermography.SmartView.Components.IHistory<global::System.Drawing.Color>)(this["MarkerColorHistory"]));
                if (colors == null)
                {
                    colors = new History<System.Drawing.Color>(16);
                    colors.AddItem(System.Drawing.Color.White);
                    MarkerColorHistory = colors;
                }
                return colors;
            }
            set {
                this["MarkerColorHistory"] = value;
            }
        }
    }
}
