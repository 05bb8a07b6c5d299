    namespace PrivaLix.LocalStorageEngine {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class Scripts {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal Scripts() {
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("PrivaLix.LocalStorageEngine.Scripts", typeof(Scripts).Assembly);
                    }
                    return resourceMan;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture {
                get {
                    return resourceCulture;
                }
                set {
                    resourceCulture = value;
                }
            }

            internal static string CreateLocalDB {
                get {
                    return ResourceManager.GetString("CreateLocalDB", resourceCulture);
                }
            }

            internal static string _001AddLastBackupDateInfo {
                get {
                    return ResourceManager.GetString("001AddLastBackupDateInfo", resourceCulture);
                }
            }

            internal static string _002AddAttachmetsTable {
                get {
                    return ResourceManager.GetString("002AddAttachmetsTable", resourceCulture);
                }
            }

            internal static string _003AlterAttachments {
                get {
                    return ResourceManager.GetString("003AlterAttachments", resourceCulture);
                }
            }

            internal static string _004AddUsageHistoryTable {
                get {
                    return ResourceManager.GetString("004AddUsageHistoryTable", resourceCulture);
                }
            }

            internal static string _005ReDesignUsageHistory {
                get {
                    return ResourceManager.GetString("005ReDesignUsageHistory", resourceCulture);
                }
            }
        }
    }
