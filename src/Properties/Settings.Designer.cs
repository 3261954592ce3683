namespace MovieCut.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MovieCut")]
        public string AppName {
            get {
                return ((string)(this["AppName"]));
            }
            set {
                this["AppName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3.0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string AppVersion {
            get {
                return ((string)(this["AppVersion"]));
            }
            set {
                this["AppVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MOC-W")]
        public string OverrideAffiliate {
            get {
                return ((string)(this["OverrideAffiliate"]));
            }
            set {
                this["OverrideAffiliate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Obrotia")]
        public string CompanyName {
            get {
                return ((string)(this["CompanyName"]));
            }
            set {
                this["CompanyName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2017")]
        public string Year {
            get {
                return ((string)(this["Year"]));
            }
            set {
                this["Year"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MovieCut")]
        public string ApplicationTitle {
            get {
                return ((string)(this["ApplicationTitle"]));
            }
            set {
                this["ApplicationTitle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdateAppName {
            get {
                return ((string)(this["UpdateAppName"]));
            }
            set {
                this["UpdateAppName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-de.example/apps/ccfinder/")]
        public string AppWebSite_de {
            get {
                return ((string)(this["AppWebSite_de"]));
            }
            set {
                this["AppWebSite_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-en.example/apps/ccfinder/")]
        public string AppWebSite_en {
            get {
                return ((string)(this["AppWebSite_en"]));
            }
            set {
                this["AppWebSite_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://shop.softvendor-de.example/index.php?add=1095")]
        public string BuyLink_de {
            get {
                return ((string)(this["BuyLink_de"]));
            }
            set {
                this["BuyLink_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://shop.softvendor-en.example/index.php?add=1096")]
        public string BuyLink_en {
            get {
                return ((string)(this["BuyLink_en"]));
            }
            set {
                this["BuyLink_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Manual_en.pdf")]
        public string ManualName_en {
            get {
                return ((string)(this["ManualName_en"]));
            }
            set {
                this["ManualName_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Manual_de.pdf")]
        public string ManualName_de {
            get {
                return ((string)(this["ManualName_de"]));
            }
            set {
                this["ManualName_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Deluxe")]
        public string ProVersionAppender {
            get {
                return ((string)(this["ProVersionAppender"]));
            }
            set {
                this["ProVersionAppender"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-en.example")]
        public string CompanyUrl_en {
            get {
                return ((string)(this["CompanyUrl_en"]));
            }
            set {
                this["CompanyUrl_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-de.example")]
        public string CompanyUrl_de {
            get {
                return ((string)(this["CompanyUrl_de"]));
            }
            set {
                this["CompanyUrl_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-de.example/kontakt.php")]
        public string ContactUrl_de {
            get {
                return ((string)(this["ContactUrl_de"]));
            }
            set {
                this["ContactUrl_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-en.example/kontakt.php")]
        public string ContactUrl_en {
            get {
                return ((string)(this["ContactUrl_en"]));
            }
            set {
                this["ContactUrl_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("software@softvendor-de.example")]
        public string ContactEmail_de {
            get {
                return ((string)(this["ContactEmail_de"]));
            }
            set {
                this["ContactEmail_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("contact@softvendor-en.example")]
        public string ContactEmail_en {
            get {
                return ((string)(this["ContactEmail_en"]));
            }
            set {
                this["ContactEmail_en"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SponsorHeadline {
            get {
                return ((string)(this["SponsorHeadline"]));
            }
            set {
                this["SponsorHeadline"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SponsorUrl {
            get {
                return ((string)(this["SponsorUrl"]));
            }
            set {
                this["SponsorUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("108")]
        public string HudsonBuildNumber {
            get {
                return ((string)(this["HudsonBuildNumber"]));
            }
            set {
                this["HudsonBuildNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("108")]
        public string HudsonBuildID {
            get {
                return ((string)(this["HudsonBuildID"]));
            }
            set {
                this["HudsonBuildID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HudsonSVNRevision {
            get {
                return ((string)(this["HudsonSVNRevision"]));
            }
            set {
                this["HudsonSVNRevision"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bla")]
        public string test {
            get {
                return ((string)(this["test"]));
            }
            set {
                this["test"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.softvendor-de.example/images/products/46/boxshot.jpg")]
        public string BoxShotUrl {
            get {
                return ((string)(this["BoxShotUrl"]));
            }
            set {
                this["BoxShotUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tutorial_de.mp4")]
        public string TutorialName_de {
            get {
                return ((string)(this["TutorialName_de"]));
            }
            set {
                this["TutorialName_de"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tutorial_en.mp4")]
        public string TutorialName_en {
            get {
                return ((string)(this["TutorialName_en"]));
            }
            set {
                this["TutorialName_en"] = value;
            }
        }
    }
}
