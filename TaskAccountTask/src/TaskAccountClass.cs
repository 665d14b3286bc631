/*
 * Starts a configured task as another Windows account and passes the task's exit code back as this
 * program's exit code. Main takes the task title and password from the command line, reads the
 * task's settings array and calls loadTaskData to fill the static fields. runTask then reads those
 * fields to start the runner executable, waits up to the maximum run time and records the exit
 * code. loadTaskData must therefore succeed before runTask, and logResponseData writes each
 * message both to the shared output log and to the task's own log.
 */
using System;
using System.Management;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.IO;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Media;

namespace TaskAccountTask
{
    class TaskAccountClass
    {

        private static String message;
        private static String taskType;
        private static String taskTitle;
        private static FileInfo taskLogFile;
        private static DateTime current;
        private static String[] par;
        private static String javaExec;
        private static String taskRunnerArgs;
        private static String taskToRun;
        private static String domain;
        private static String username;
        private static String password;
        private static int maxruntime;
        private static int exitCode;

        private static String[] parameterDescription = new String[] { "Task Title", "Task to run", "Domain", 
                "Username", "Password", "Maximum run time"};

        static void Main(string[] args)
        {
            // Needs at least two arguments, and indexing throws before any log file is chosen if
            // they are missing.
            taskTitle = args[0];
            password = args[1];

            taskLogFile = new FileInfo(lib.Paths.TASKLOGS_FOLDER + Path.DirectorySeparatorChar + taskTitle);

            //Get task settings file path
            String settingsFile = lib.ReadData.getTaskFilepath(taskTitle);
            // Logging a missing settings file does not stop the run, and the empty path still goes
            // to getTaskParameters.
            if (settingsFile.Length == 0)
            {
                logResponseData("Task settings file not found for : " + taskTitle);
            }

            //Get task parameters
            par = lib.ReadData.getTaskParameters(settingsFile);

            //Log if settings file is corrupted

            if (par == null)
            {
                // Execution continues on a null array; loadTaskData then throws on par[1], logs
                // the message and returns false, so the program exits with 1.
                logResponseData("Task settings file could not be read : " + taskTitle);
            }

            exitCode = 0;

            //Get current date and time
            current = DateTime.Now;

            taskType = "Task Account";
            message = lib.Paths.line + current + " - " + taskType + " - " + taskTitle;

            //If load task data fails, exit with status 1
            if (!loadTaskData(par))
            {
                Environment.Exit(1);
            }

            //Run the task
            runTask();

            //Exit with status of task
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// Reads the settings by position: 1 is the task, 2 the domain, 3 the username, 5 the
        /// maximum minutes, 6 the executable and 7 the runner arguments. Any missing index throws
        /// and makes the load return false.
        /// </summary>
        private static bool loadTaskData(String[] par)
        {
            try
            {
                taskToRun = par[1];
                domain = par[2];
                username = par[3];
                try
                {
                    maxruntime = Convert.ToInt32(par[5]);
                }
                catch (Exception)
                {
                    // A value that does not parse, such as "abc", falls back to 60 minutes and the
                    // load still succeeds.
                    maxruntime = 60;
                    logResponseData("Invalid max runtime set, using max runtime = 60 minutes");
                }
                javaExec = par[6];
                //Some fix for double back slash and colon.  
                javaExec = javaExec.Replace(@"\:\\", @":\");
                // For example, "C\:\\Java\\bin\\java.exe" becomes "C:\Java\bin\java.exe" after the
                // first two replacements.
                javaExec = javaExec.Replace(@"\\", @"\");
                // A second pass collapses runs of four backslashes, which the first pass only
                // halves to two.
                javaExec = javaExec.Replace(@"\\", @"\");
                taskRunnerArgs = par[7];
                return true;
            }
            catch (Exception ex)
            {
                lib.Log.debug(ex);
                logResponseData(ex.Message);
                return false;
            }

        }

        private static void logResponseData(String s)
        {
            lib.Log.log(lib.Log.outputLogFileInfo, s);
            lib.Log.log(taskLogFile, s);
        }

        private static void runTask()
        {
            try
            {
                Process pr = new Process();

                //Set the task runner to start the task
                pr.StartInfo.FileName = javaExec;
                // Runner arguments come first and the task name last, quoted so that a name with
                // spaces stays one argument.
                pr.StartInfo.Arguments = taskRunnerArgs + " \"" + taskToRun + "\"";
                pr.StartInfo.Domain = domain;
                pr.StartInfo.UserName = username;
                // The password is copied character by character into a SecureString because
                // StartInfo.Password takes that type.
                System.Security.SecureString psw = new System.Security.SecureString();
                char[] pswchararray = password.ToCharArray();
                for (int i = 0; i < pswchararray.Length; i++)
                {
                    psw.AppendChar(pswchararray[i]);
                }
                pr.StartInfo.Password = psw;
                // Starting a process under another user's credentials requires UseShellExecute to
                // be false.
                pr.StartInfo.UseShellExecute = false;
                //Task runs from the main folder
                pr.StartInfo.WorkingDirectory = lib.Paths.MAIN_FOLDER;

                //log settings
                logResponseData("Task to Run: " + taskToRun);
                logResponseData("Domain: " + domain);
                logResponseData("Username: " + username);
                logResponseData("Process: " + javaExec);
                logResponseData("Arguments: " + pr.StartInfo.Arguments);
                logResponseData("Working directory: " + pr.StartInfo.WorkingDirectory);

                //execute
                pr.Start();
                // The wait takes milliseconds, so 60 minutes becomes 3,600,000.
                pr.WaitForExit(maxruntime * 60 * 1000);

                if (pr.HasExited)
                {
                    // The child's exit code becomes this program's exit code through Main.
                    exitCode = pr.ExitCode;
                }
                else
                {
                    logResponseData("Task still running after max wait time.  Task will be stopped");
                    // A killed task is reported with exit code 1.
                    pr.Kill();
                    exitCode = 1;
                }
            }
            catch (Exception ex)
            {
                // A start failure, such as rejected credentials or a missing executable, is logged
                // and also gives exit code 1.
                lib.Log.debug(ex);
                logResponseData(ex.Message);
                exitCode = 1;
            }
        }
    }
}
