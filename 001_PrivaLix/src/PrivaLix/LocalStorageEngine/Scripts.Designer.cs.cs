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
                    return null;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture {
                get {
                    return null;
                }
                set {
                }
            }

            internal static string _001AddLastBackupDateInfo {
                get {
                    return null;
                }
            }

            internal static string _002AddAttachmetsTable {
                get {
                    return null;
                }
            }

            internal static string _003AlterAttachments {
                get {
                    return null;
                }
            }

            internal static string _004AddUsageHistoryTable {
                get {
                    return null;
                }
            }

            internal static string _005ReDesignUsageHistory {
                get {
                    return null;
                }
            }

            internal static string _006AlterEMailMessagesTable {
                get {
                    return null;
                }
            }

            internal static string _007AlterUsageHistoryTable {
                get {
                    return null;
                }
            }

            internal static string _008AlterUsageHistoryTable {
                get {
                    return null;
                }
            }

            internal static string _009AlterEMailMessagesTable001 {
                get {
                    return null;
                }
            }

            internal static string _010_01CreateTempTables {
                get {
                    return null;
                }
            }

            internal static string _010_02DropOldTablesAndRenameNewTables {
                get {
                    return null;
                }
            }
        }
    }
