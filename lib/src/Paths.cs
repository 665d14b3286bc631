/*
 * Builds every folder and settings-file path the program uses from the working directory at the
 * moment the type is first touched, and makes sure the data folders exist on disk. Field
 * initializers run in textual order, so each path is composed from the folders declared above it,
 * and the static constructor runs after all of them, creating any folder that is missing. Log
 * builds its file paths from LOGS_FOLDER, so the first use of Log also triggers this setup.
 * Bare-name constants stay relative and resolve against whatever the current directory is when
 * they are opened.
 */
using System;
using System.IO;

namespace lib {
    public class Paths {

        /// <summary>
        /// Captured once at type initialization; a later change of the process's current directory
        /// does not move this or anything built from it.
        /// </summary>
        public static readonly String MAIN_FOLDER = Environment.CurrentDirectory;
        /// <summary>
        /// Not readonly, but every folder below is composed from it during type initialization, so
        /// assigning a new value afterwards changes this field alone and leaves SETTINGS_FOLDER,
        /// LOGS_FOLDER and the rest at the old location.
        /// </summary>
        public static String DATA_FOLDER = Environment.CurrentDirectory + "\\data";
        /// <summary>
        /// Scratch holder reused by the static constructor, where only its FullName is read.
        /// </summary>
        internal static FileInfo temp;
        
        /// <summary>
        /// These constants are bare names with no folder, so a file opened on them resolves
        /// relative to the current directory at the time of use, not to MAIN_FOLDER.
        /// </summary>
        public const String IMAGES_FOLDER = "images";
        public const String HELP_FOLDER = "help";
        
        /// <summary>
        /// Must stay below DATA_FOLDER, because static initializers run in order and the
        /// settings-file paths further down need this value already set.
        /// </summary>
        public static readonly String SETTINGS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "settings";

        public static readonly String TASKS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "tasks";
        public static readonly String SCHEDULES_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "schedules";

        /// <summary>
        /// Log builds its output, activity and debug log paths from this folder.
        /// </summary>
        public static readonly String LOGS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "logs";
        public static readonly String TASKLOGS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "tasklogs";
        public static readonly String VARIABLES_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "variables";
        public static readonly String FTPLOGS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "ftplogs";
        public static readonly String ENCRYPTLOGS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "encryptlogs";

        public static readonly String SCRIPTS_FOLDER = DATA_FOLDER + Path.DirectorySeparatorChar.ToString() + "scripts";
        /// <summary>
        /// Sits under MAIN_FOLDER rather than DATA_FOLDER, as GNUPG_FOLDER does; with a working
        /// directory of C:\app this gives C:\app\temp, while LOGS_FOLDER gives C:\app\data\logs.
        /// </summary>
        public static readonly String TEMP_FOLDER = MAIN_FOLDER + Path.DirectorySeparatorChar.ToString() + "temp";

        public const String ENGINE_SETTINGS_FILEPATH = "engineSettings.jsd";

        public static readonly String SCHEDULER_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "schedulerSettings.jsd";
        public static readonly String TASK_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "taskSettings.jsd";
        public static readonly String EXTERNAL_PROCESS_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "externalProcessSettings.jsd";

        public static readonly String FRONT_PANEL_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "frontPanel.jsd";

        public static readonly String LOG_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "logSettings.jsd";
        public static readonly String USER_VARIABLES_FILEPATH = VARIABLES_FOLDER + Path.DirectorySeparatorChar.ToString() + "userVariables.jsd";

        public static readonly String SCHEDULE_PANE_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "schedulePane.jsd";
        public static readonly String TASK_PANE_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "taskPane.jsd";

        public static readonly String SYNCHRONIZE_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "synchronizeProfiles.jsd";
        public static readonly String EMAIL_SERVER_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "emailServerProfiles.jsd";
        public static readonly String EMAIL_NOTIFY_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "emailNotifyProfiles.jsd";
       
        public static readonly String FTP_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "ftpProfiles.jsd";
        public static readonly String FTP_FIREWALL_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "ftpFirewallProfiles.jsd";
        public static readonly String FTP_PANEL_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "ftpPanel.jsd";
        public static readonly String SFTP_PANEL_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "sftpPanel.jsd";

        public static readonly String SSH_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "sshProfiles.jsd";
        public static readonly String SSH_FIREWALL_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "sshFirewallProfiles.jsd";
        public static readonly String SSH_PROFILES_JSCAPE_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "sshProfiles-j.jsd";
        public static readonly String SSH_FIREWALL_PROFILES_JSCAPE_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "sshFirewallProfiles-j.jsd";

        public static readonly String GNUPG_FOLDER = MAIN_FOLDER + Path.DirectorySeparatorChar.ToString() + "gnupg";
        public static readonly String ENCRYPTION_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "encryptionProfiles.jsd";
        public static readonly String ENCRYPT_PANEL_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "encryptPanel.jsd";
        public static readonly String KEYSTORE_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "keyStore.jsd";
        
        public static readonly String HTTP_PROXY_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "httpProxy.jsd";
        public static readonly String DATABASE_PROFILES_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "database.jsd";
        
        public static readonly String BACKUP_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "backup.jsd";
        
        public static readonly String PASSWORDS_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "passManager.jsd";
        public const String ENCRYPT_PASSWORDS_SETTINGS_FILEPATH = "encPwd.jsd";

        public static readonly String APPEND_FILENAME_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "appendFilename.jsd";
        public const String REGISTRATION_SETTINGS_FILEPATH = "userSettings.jsd";

        public static readonly String STARTUP_TASKS_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "appendFilename.jsd";

        public static readonly String FILE_IN_USE_SETTINGS_FILEPATH = SETTINGS_FOLDER + Path.DirectorySeparatorChar.ToString() + "startupTasks.jsd";

        public static readonly String addonsDataFile = SETTINGS_FOLDER+ Path.DirectorySeparatorChar + "addons.jsd";

        /// <summary>
        /// path_sep separates entries in a list of paths (';' on Windows), while dir_sep separates
        /// the parts of a single path.
        /// </summary>
        public static readonly String path_sep = Path.PathSeparator.ToString();
        public static readonly String dir_sep = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Log ends every entry with this value, so log files use the platform's line ending.
        /// </summary>
        public static readonly String line = Environment.NewLine;

        /// <summary>
        /// Private so that no instance can be made; every member is static.
        /// </summary>
        private Paths() {
        }

		/// <summary>
		/// Runs once, after all static field initializers and before the first access to any
		/// member. Directory.CreateDirectory also builds missing parent folders, so the order of
		/// the checks is not needed for correctness. If any creation throws, for example because a
		/// file already holds one of these names, the type fails to initialize and every later use
		/// of Paths throws TypeInitializationException.
		/// </summary>
		static Paths(){
			temp = new FileInfo(Paths.DATA_FOLDER);
			// Existing folders and their contents are left as they are; only a missing folder is
			// created.
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.SETTINGS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.TASKS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.SCHEDULES_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.LOGS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.TASKLOGS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.VARIABLES_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.FTPLOGS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.ENCRYPTLOGS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			temp = new FileInfo(Paths.SCRIPTS_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
			// TEMP_FOLDER resolves under MAIN_FOLDER, so this folder is created outside the data
			// tree.
			temp = new FileInfo(Paths.TEMP_FOLDER);
			if(!Directory.Exists(temp.FullName)){
				Directory.CreateDirectory(temp.FullName);
			}
		}

    }
}
