namespace Srednicomierz.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Srednicomierz.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Czy chcesz zamknąć aplikację ?.
        /// </summary>
        internal static string Czy_chcesz_zamknąć_aplikację_ {
            get {
                return ResourceManager.GetString("Czy_chcesz_zamknąć_aplikację_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zapisano konfigurację.
        /// </summary>
        internal static string frmConfig_SaveConfiguration_Zapisano_konfigurację {
            get {
                return ResourceManager.GetString("frmConfig_SaveConfiguration_Zapisano_konfigurację", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Połączenie ze średnicomierzem powiodło się.
        /// </summary>
        internal static string frmConfig_TestConnection_Połączenie_ze_średnicomierzem_powiodło_się {
            get {
                return ResourceManager.GetString("frmConfig_TestConnection_Połączenie_ze_średnicomierzem_powiodło_się", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Niepowodzenie.
        /// </summary>
        internal static string Niepowodzenie {
            get {
                return ResourceManager.GetString("Niepowodzenie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zamknij Średnicomierz i uruchom program ponownie.
        /// </summary>
        internal static string Program_Main_Zamknij_Brakarza_i_uruchom_program_ponownie {
            get {
                return ResourceManager.GetString("Program_Main_Zamknij_Brakarza_i_uruchom_program_ponownie", resourceCulture);
            }
        }
    }
}
