namespace PrivaLix.ConsoleOffice.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически с помощью StronglyTypedResourceBuilder
    // Класса.
    // Дабы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivaLix.ConsoleOffice.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap aboutLogo {
            get {
                object obj = ResourceManager.GetObject("aboutLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap accountOptions {
            get {
                object obj = ResourceManager.GetObject("accountOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_1 {
            get {
                object obj = ResourceManager.GetObject("animation_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_2 {
            get {
                object obj = ResourceManager.GetObject("animation_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_3 {
            get {
                object obj = ResourceManager.GetObject("animation_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_4 {
            get {
                object obj = ResourceManager.GetObject("animation_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_5 {
            get {
                object obj = ResourceManager.GetObject("animation_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_6 {
            get {
                object obj = ResourceManager.GetObject("animation_6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap animation_7 {
            get {
                object obj = ResourceManager.GetObject("animation_7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap archivingOptions {
            get {
                object obj = ResourceManager.GetObject("archivingOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cancel_norm {
            get {
                object obj = ResourceManager.GetObject("cancel_norm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cancel_over {
            get {
                object obj = ResourceManager.GetObject("cancel_over", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cancel_press {
            get {
                object obj = ResourceManager.GetObject("cancel_press", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Backup is complete..
        /// </summary>
        internal static string CompleteRestoringMessageText {
            get {
                return ResourceManager.GetString("CompleteRestoringMessageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Errors.
        /// </summary>
        internal static string CONSOLE_LOGLEVEL_ERROR {
            get {
                return ResourceManager.GetString("CONSOLE_LOGLEVEL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No logging.
        /// </summary>
        internal static string CONSOLE_LOGLEVEL_NONE {
            get {
                return ResourceManager.GetString("CONSOLE_LOGLEVEL_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Errors and warnings.
        /// </summary>
        internal static string CONSOLE_LOGLEVEL_WARNING {
            get {
                return ResourceManager.GetString("CONSOLE_LOGLEVEL_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Log files (*.log)|*.log|All files (*.*)|*.*.
        /// </summary>
        internal static string CONSOLE_SAVESTORAGE_FILTER {
            get {
                return ResourceManager.GetString("CONSOLE_SAVESTORAGE_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Log file.
        /// </summary>
        internal static string CONSOLE_TITLE_LOGINGOPTIONS {
            get {
                return ResourceManager.GetString("CONSOLE_TITLE_LOGINGOPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Which messages are written to the log file.
        /// </summary>
        internal static string CONSOLE_TOOLTIP_LOGLEVEL {
            get {
                return ResourceManager.GetString("CONSOLE_TOOLTIP_LOGLEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Icon favicon {
            get {
                object obj = ResourceManager.GetObject("favicon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enter you first name.
        /// </summary>
        internal static string FeedbackDialog_tbFirstName_Leave_First_Name {
            get {
                return ResourceManager.GetString("FeedbackDialog_tbFirstName_Leave_First_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enter you last name.
        /// </summary>
        internal static string FeedbackDialog_tbLastName_Leave_Last_Name {
            get {
                return ResourceManager.GetString("FeedbackDialog_tbLastName_Leave_Last_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fon {
            get {
                object obj = ResourceManager.GetObject("fon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fon1 {
            get {
                object obj = ResourceManager.GetObject("fon1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap historyBackup {
            get {
                object obj = ResourceManager.GetObject("historyBackup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap historyRestore {
            get {
                object obj = ResourceManager.GetObject("historyRestore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap info {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap loggingOptions {
            get {
                object obj = ResourceManager.GetObject("loggingOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap logo1 {
            get {
                object obj = ResourceManager.GetObject("logo1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap logo2 {
            get {
                object obj = ResourceManager.GetObject("logo2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap logo3 {
            get {
                object obj = ResourceManager.GetObject("logo3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mail {
            get {
                object obj = ResourceManager.GetObject("mail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mail_archived_with_attach {
            get {
                object obj = ResourceManager.GetObject("mail_archived_with_attach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mail_archived_without_attach {
            get {
                object obj = ResourceManager.GetObject("mail_archived_without_attach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mail_with_attach {
            get {
                object obj = ResourceManager.GetObject("mail_with_attach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap mail_without_attach {
            get {
                object obj = ResourceManager.GetObject("mail_without_attach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, похожий на Icon1.ico.
        /// </summary>
        internal static System.Drawing.Icon mainicon {
            get {
                object obj = ResourceManager.GetObject("mainicon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap norm {
            get {
                object obj = ResourceManager.GetObject("norm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap nout {
            get {
                object obj = ResourceManager.GetObject("nout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap over {
            get {
                object obj = ResourceManager.GetObject("over", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap pressed {
            get {
                object obj = ResourceManager.GetObject("pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PrivaLix Backup.
        /// </summary>
        internal static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Another instance of the app is already running. Aborting!.
        /// </summary>
        internal static string Program_Main_Another_program_instance_is_already_running__Aborting_ {
            get {
                return ResourceManager.GetString("Program_Main_Another_program_instance_is_already_running__Aborting_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap progress {
            get {
                object obj = ResourceManager.GetObject("progress", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap readMessage {
            get {
                object obj = ResourceManager.GetObject("readMessage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap search_png {
            get {
                object obj = ResourceManager.GetObject("search_png", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap storageOptions {
            get {
                object obj = ResourceManager.GetObject("storageOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PrivaLix is licensed to:.
        /// </summary>
        internal static string strAboutLicense {
            get {
                return ResourceManager.GetString("strAboutLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Something wrong. Email address isn&apos;t valid.
        /// </summary>
        internal static string strAddressIsNotEmail {
            get {
                return ResourceManager.GetString("strAddressIsNotEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку с адресом сайта.
        /// </summary>
        internal static string strAdressSite {
            get {
                return ResourceManager.GetString("strAdressSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Analyze for new emails.
        /// </summary>
        internal static string strAnalyze {
            get {
                return ResourceManager.GetString("strAnalyze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Archiving {0} of {1}.
        /// </summary>
        internal static string strArchivingCount {
            get {
                return ResourceManager.GetString("strArchivingCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Disable incremental backups.
        /// </summary>
        internal static string strArchivingDisable {
            get {
                return ResourceManager.GetString("strArchivingDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на emails have been archived.
        /// </summary>
        internal static string strArchivingEmails {
            get {
                return ResourceManager.GetString("strArchivingEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable incremental backups.
        /// </summary>
        internal static string strArchivingEnable {
            get {
                return ResourceManager.GetString("strArchivingEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Task is cancelled.
        /// </summary>
        internal static string strCancelled {
            get {
                return ResourceManager.GetString("strCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Closed mailbox.
        /// </summary>
        internal static string strClosedMailBox {
            get {
                return ResourceManager.GetString("strClosedMailBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current version.
        /// </summary>
        internal static string strCurVer {
            get {
                return ResourceManager.GetString("strCurVer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Path to data is not specified..
        /// </summary>
        internal static string strDataPathIsNotSpecified {
            get {
                return ResourceManager.GetString("strDataPathIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на day.
        /// </summary>
        internal static string strDay {
            get {
                return ResourceManager.GetString("strDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на days.
        /// </summary>
        internal static string strDays {
            get {
                return ResourceManager.GetString("strDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} days ago.
        /// </summary>
        internal static string strDaysAgo {
            get {
                return ResourceManager.GetString("strDaysAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Debug messages.
        /// </summary>
        internal static string strDebugLogToolTip {
            get {
                return ResourceManager.GetString("strDebugLogToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Disconnect.
        /// </summary>
        internal static string strDisconnect {
            get {
                return ResourceManager.GetString("strDisconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Email.
        /// </summary>
        internal static string strEmail {
            get {
                return ResourceManager.GetString("strEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Email address not valid.
        /// </summary>
        internal static string strEmailAddressNotValid {
            get {
                return ResourceManager.GetString("strEmailAddressNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Path to email is not specified..
        /// </summary>
        internal static string strEmailIsNotSpecified {
            get {
                return ResourceManager.GetString("strEmailIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End-user license agreement.
        /// </summary>
        internal static string strEndUserLicenseAgreement {
            get {
                return ResourceManager.GetString("strEndUserLicenseAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error.
        /// </summary>
        internal static string strError {
            get {
                return ResourceManager.GetString("strError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error messages.
        /// </summary>
        internal static string strErrorLogToolTip {
            get {
                return ResourceManager.GetString("strErrorLogToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Free space on disk.
        /// </summary>
        internal static string strFreeSpaceOnDisk {
            get {
                return ResourceManager.GetString("strFreeSpaceOnDisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Getting mail messages. Length {0}.
        /// </summary>
        internal static string strGettingEmails {
            get {
                return ResourceManager.GetString("strGettingEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PrivaLix is registered to.
        /// </summary>
        internal static string strGMailAccount {
            get {
                return ResourceManager.GetString("strGMailAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PrivaLix account is not specified..
        /// </summary>
        internal static string strGmailAccountIsNotSpecified {
            get {
                return ResourceManager.GetString("strGmailAccountIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на hour.
        /// </summary>
        internal static string strHour {
            get {
                return ResourceManager.GetString("strHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на hours.
        /// </summary>
        internal static string strHours {
            get {
                return ResourceManager.GetString("strHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Information messages.
        /// </summary>
        internal static string strInfoLogToolTip {
            get {
                return ResourceManager.GetString("strInfoLogToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на newer version.
        /// </summary>
        internal static string strIsOutOfDate {
            get {
                return ResourceManager.GetString("strIsOutOfDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на up to date.
        /// </summary>
        internal static string strIsUpdated {
            get {
                return ResourceManager.GetString("strIsUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Last archive.
        /// </summary>
        internal static string strLasBackup {
            get {
                return ResourceManager.GetString("strLasBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Last backup.
        /// </summary>
        internal static string strLastBackup {
            get {
                return ResourceManager.GetString("strLastBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} of Nb{1}.
        /// </summary>
        internal static string strLettersCount {
            get {
                return ResourceManager.GetString("strLettersCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Path to log file not specified..
        /// </summary>
        internal static string strLogFileIsNotSpecified {
            get {
                return ResourceManager.GetString("strLogFileIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Long time ago.
        /// </summary>
        internal static string strLongTimeAgo {
            get {
                return ResourceManager.GetString("strLongTimeAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на minute.
        /// </summary>
        internal static string strMinute {
            get {
                return ResourceManager.GetString("strMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на minutes.
        /// </summary>
        internal static string strMinutes {
            get {
                return ResourceManager.GetString("strMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на month.
        /// </summary>
        internal static string strMonth {
            get {
                return ResourceManager.GetString("strMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} months ago.
        /// </summary>
        internal static string strMonthAgo {
            get {
                return ResourceManager.GetString("strMonthAgo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на months.
        /// </summary>
        internal static string strMonths {
            get {
                return ResourceManager.GetString("strMonths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на N/A.
        /// </summary>
        internal static string strNA {
            get {
                return ResourceManager.GetString("strNA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Never.
        /// </summary>
        internal static string strNever {
            get {
                return ResourceManager.GetString("strNever", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No logging.
        /// </summary>
        internal static string strNoLogToolTip {
            get {
                return ResourceManager.GetString("strNoLogToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PrivaLix isn&apos;t registered.
        /// </summary>
        internal static string strNotRegister {
            get {
                return ResourceManager.GetString("strNotRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Done!.
        /// </summary>
        internal static string strOK {
            get {
                return ResourceManager.GetString("strOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Open mailbox.
        /// </summary>
        internal static string strOpenMailBox {
            get {
                return ResourceManager.GetString("strOpenMailBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Password.
        /// </summary>
        internal static string strPassword {
            get {
                return ResourceManager.GetString("strPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Password cannot be empty!.
        /// </summary>
        internal static string strPasswordCannotBeEmpty {
            get {
                return ResourceManager.GetString("strPasswordCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Password is not specified..
        /// </summary>
        internal static string strPasswordIsNotSpecified {
            get {
                return ResourceManager.GetString("strPasswordIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Please, wait. Contacting server.
        /// </summary>
        internal static string strPleaseWait {
            get {
                return ResourceManager.GetString("strPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Processing.
        /// </summary>
        internal static string strProcessing {
            get {
                return ResourceManager.GetString("strProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Product is successfully registered.
        /// </summary>
        internal static string strProductIsSuccessfullyRegistered {
            get {
                return ResourceManager.GetString("strProductIsSuccessfullyRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GMail backup service is unreachable, try again later.
        /// </summary>
        internal static string strProgressError {
            get {
                return ResourceManager.GetString("strProgressError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Proposed description.
        /// </summary>
        internal static string strProposedDescription {
            get {
                return ResourceManager.GetString("strProposedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Reconnect.
        /// </summary>
        internal static string strReconnect {
            get {
                return ResourceManager.GetString("strReconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на You have PrivaLix registered under email.
        /// </summary>
        internal static string strRegisteredTo {
            get {
                return ResourceManager.GetString("strRegisteredTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Restoring completed at {0}%.
        /// </summary>
        internal static string strRestoringCount {
            get {
                return ResourceManager.GetString("strRestoringCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Search for new emails..
        /// </summary>
        internal static string strSearchNewEmails {
            get {
                return ResourceManager.GetString("strSearchNewEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на second.
        /// </summary>
        internal static string strSeconds {
            get {
                return ResourceManager.GetString("strSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Thank you for the information - we will do our very best to resolve your problem..
        /// </summary>
        internal static string strThankYouForFeedback {
            get {
                return ResourceManager.GetString("strThankYouForFeedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Today.
        /// </summary>
        internal static string strToday {
            get {
                return ResourceManager.GetString("strToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Total storage used.
        /// </summary>
        internal static string strTotalStorageUsed {
            get {
                return ResourceManager.GetString("strTotalStorageUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Update NOW.
        /// </summary>
        internal static string strToUpdate {
            get {
                return ResourceManager.GetString("strToUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Repository upgrade.
        /// </summary>
        internal static string strUpgradeRepositoryCaption {
            get {
                return ResourceManager.GetString("strUpgradeRepositoryCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на To use the current PrivaLix version, you have to upgrade your local old formatted repository.
        ///Do you want to do that now..
        /// </summary>
        internal static string strUpgradeRepositoryMessage {
            get {
                return ResourceManager.GetString("strUpgradeRepositoryMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на week.
        /// </summary>
        internal static string strWeek {
            get {
                return ResourceManager.GetString("strWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на weeks.
        /// </summary>
        internal static string strWeeks {
            get {
                return ResourceManager.GetString("strWeeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на year.
        /// </summary>
        internal static string strYear {
            get {
                return ResourceManager.GetString("strYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на years.
        /// </summary>
        internal static string strYears {
            get {
                return ResourceManager.GetString("strYears", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Yesterday.
        /// </summary>
        internal static string strYesterday {
            get {
                return ResourceManager.GetString("strYesterday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку с шаблоном адреса файла конфигурации.
        /// </summary>
        internal static string uriPadFileXml {
            get {
                return ResourceManager.GetString("uriPadFileXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку с шаблоном адреса установочного файла.
        /// </summary>
        internal static string uriSetupFile {
            get {
                return ResourceManager.GetString("uriSetupFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Backup is on progress. Please, stop the process, if you are going to close application..
        /// </summary>
        internal static string WarningTextBackupInProgress {
            get {
                return ResourceManager.GetString("WarningTextBackupInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Archiving is on progress. Please, stop the process, if you are going to close application..
        /// </summary>
        internal static string WarningTextBackupInProgressArchiving {
            get {
                return ResourceManager.GetString("WarningTextBackupInProgressArchiving", resourceCulture);
            }
        }
    }
}
