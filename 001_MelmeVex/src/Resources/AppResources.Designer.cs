namespace MelmeVex.Resources {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelmeVex.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die aktuelle Thread.CurrentUICulture-Eigenschaft für alle
        ///   Ressourcenzuordnungen mithilfe dieser stark typisierten Ressourcenklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die About the App ähnelt.
        /// </summary>
        public static string AboutApp {
            get {
                return ResourceManager.GetString("AboutApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow to transfer anonymous app usage statistics ähnelt.
        /// </summary>
        public static string AnonymousUsageStatistics {
            get {
                return ResourceManager.GetString("AnonymousUsageStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This app is not installed. Please use the Valvivia Media Center to install the app. ähnelt.
        /// </summary>
        public static string AppNotInstalledMessage {
            get {
                return ResourceManager.GetString("AppNotInstalledMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die back ähnelt.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect to TV ähnelt.
        /// </summary>
        public static string ConnectTV {
            get {
                return ResourceManager.GetString("ConnectTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send crash reports ähnelt.
        /// </summary>
        public static string CrashReports {
            get {
                return ResourceManager.GetString("CrashReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconnect from TV ähnelt.
        /// </summary>
        public static string DisconnectTV {
            get {
                return ResourceManager.GetString("DisconnectTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Close App ähnelt.
        /// </summary>
        public static string ErrorCloseApp {
            get {
                return ResourceManager.GetString("ErrorCloseApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Internet connection failed. The app will be restarted shortly. ähnelt.
        /// </summary>
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Retry ähnelt.
        /// </summary>
        public static string ErrorRetry {
            get {
                return ResourceManager.GetString("ErrorRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INTERNET CONNECTION LOST ähnelt.
        /// </summary>
        public static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Legal ähnelt.
        /// </summary>
        public static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open Source License ähnelt.
        /// </summary>
        public static string OpenSourceLicense {
            get {
                return ResourceManager.GetString("OpenSourceLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Subscription to push notifications ähnelt.
        /// </summary>
        public static string PushNotifications {
            get {
                return ResourceManager.GetString("PushNotifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rate the App ähnelt.
        /// </summary>
        public static string RateApp {
            get {
                return ResourceManager.GetString("RateApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Recommend to a friend ähnelt.
        /// </summary>
        public static string RecommendApp {
            get {
                return ResourceManager.GetString("RecommendApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Search in this section ähnelt.
        /// </summary>
        public static string SearchLabelInput {
            get {
                return ResourceManager.GetString("SearchLabelInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RESULTS ähnelt.
        /// </summary>
        public static string SearchResult {
            get {
                return ResourceManager.GetString("SearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can connect this app with your TV to control playback and get access to exclusive extra content. Before you connect this app with your tv, the TV App must be installed (also connected).
        ///
        ///Would you like to connect to your TV? ähnelt.
        /// </summary>
        public static string SecondScreenConnectDescription {
            get {
                return ResourceManager.GetString("SecondScreenConnectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No, stay local ähnelt.
        /// </summary>
        public static string SecondScreenConnectNo {
            get {
                return ResourceManager.GetString("SecondScreenConnectNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Yes, connect ähnelt.
        /// </summary>
        public static string SecondScreenConnectYes {
            get {
                return ResourceManager.GetString("SecondScreenConnectYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CONTROL ähnelt.
        /// </summary>
        public static string SecondScreenControlsLabel {
            get {
                return ResourceManager.GetString("SecondScreenControlsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You are currently connected to {0}. ähnelt.
        /// </summary>
        public static string SecondScreenDeviceDescription {
            get {
                return ResourceManager.GetString("SecondScreenDeviceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection to TV ähnelt.
        /// </summary>
        public static string SecondScreenDeviceTitle {
            get {
                return ResourceManager.GetString("SecondScreenDeviceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PLAY ähnelt.
        /// </summary>
        public static string SecondScreenPlayVideo {
            get {
                return ResourceManager.GetString("SecondScreenPlayVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Share the App ähnelt.
        /// </summary>
        public static string ShareApp {
            get {
                return ResourceManager.GetString("ShareApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Usage Statistics ähnelt.
        /// </summary>
        public static string UsageStatistics {
            get {
                return ResourceManager.GetString("UsageStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VERSION ähnelt.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
    }
}
