/*
 * Launches the built executables under mono as child processes, each test in its own temporary
 * working folder, and checks their exit codes and the files they write. WriteTask writes a task
 * settings file under data/tasks in that folder; Run starts a program there and waits for it;
 * ReadLog reads a log under data. Each test first writes its task and any script, then runs the
 * program, then inspects the logs.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace tests
{
    /// <summary>
    /// Starts the built programs under mono, each in a fresh start folder, as a scheduler would.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// An instance field: xUnit creates a new class instance for each test, so each test gets
        /// its own folder.
        /// </summary>
        private readonly String start = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private int Run(String exe, params String[] args)
        {
            // Only the program path is quoted; arguments are joined with single spaces, so an
            // argument containing a space would arrive split.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + String.Join(" ", args));
            info.UseShellExecute = false;
            info.WorkingDirectory = start;
            // Tells mono to map Windows-style path separators and letter case onto this file
            // system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(info);
            // Fails the test when the program is still running after 60000 ms, one minute.
            Assert.True(p.WaitForExit(60000));
            return p.ExitCode;
        }

        private void WriteTask(String relativePath, String maxRunTime, String runner, String runnerArgs)
        {
            String file = Path.Combine(start, "data", "tasks", relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Writes PARAMETERS1 as the job text, 5 as the maximum run time, 6 as the runner and 7
            // as the runner arguments; PARAMETERS4 is left out.
            File.WriteAllText(file, "Task.PARAMETERS1=the job\nTask.PARAMETERS2=dom\nTask.PARAMETERS3=user\nTask.PARAMETERS5="
                + maxRunTime + "\nTask.PARAMETERS6=" + runner + "\nTask.PARAMETERS7=" + runnerArgs + "\n");
        }

        private String ReadLog(params String[] parts)
        {
            String file = Path.Combine(start, "data", Path.Combine(parts));
            // A missing log reads as empty, so the Contains checks fail with a message instead of
            // throwing.
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void RunsTaskInStartFolderAndPassesItsExitCodeBack()
        {
            // The script writes its arguments one per line and its working folder to files, then
            // exits with code 3.
            File.WriteAllText(Path.Combine(start, "record.sh"), "printf '%s\\n' \"$@\" > args.txt\npwd > folder.txt\nexit 3\n");
            WriteTask(Path.Combine("group", "Nightly"), "abc", "/bin/sh", "record.sh first");

            Assert.Equal(3, Run("TaskAccountTask.exe", "Nightly", "secret"));

            // The runner arguments come first, then the job text as a single quoted argument.
            Assert.Equal(new String[] { "first", "the job" }, File.ReadAllLines(Path.Combine(start, "args.txt")));
            Assert.Equal(start, File.ReadAllText(Path.Combine(start, "folder.txt")).Trim());
            foreach (String log in new String[] { ReadLog("tasklogs", "Nightly"), ReadLog("logs", "outputLog.jsd") })
            {
                Assert.Contains("Arguments: record.sh first \"the job\"", log);
                // "abc" is not a valid run time, so the program logs a fallback to 60 minutes in
                // both the task log and the output log.
                Assert.Contains("Invalid max runtime set, using max runtime = 60 minutes", log);
            }
        }

        [Fact]
        public void StopsTaskStillRunningAfterMaximumRunTime()
        {
            // exec replaces the shell with sleep, so the 30-second process is the runner itself;
            // with a maximum run time of 0, the program must give up on it.
            WriteTask("Slow", "0", "/bin/sh", "-c \"exec sleep 30\"");

            Assert.Equal(1, Run("TaskAccountTask.exe", "Slow", "secret"));
            Assert.Contains("Task still running after max wait time", ReadLog("tasklogs", "Slow"));
        }

        [Fact]
        public void LogsStartErrorWhenRunnerIsEmpty()
        {
            WriteTask("NoRunner", "1", "", "");

            Assert.Equal(1, Run("TaskAccountTask.exe", "NoRunner", "secret"));
            // An empty runner makes process start fail; the expected exit code is 1, with the
            // start error text written to the task log.
            Assert.Contains("file name has not been provided", ReadLog("tasklogs", "NoRunner"));
        }

        [Fact]
        public void FailsForTitleWithoutSettingsFile()
        {
            Assert.Equal(1, Run("TaskAccountTask.exe", "Unknown", "secret"));
            Assert.Contains("Task settings file not found for : Unknown", ReadLog("logs", "outputLog.jsd"));
            Assert.Contains("Task settings file not found for : Unknown", ReadLog("tasklogs", "Unknown"));
            // The task log is still written under the unknown title, and no logging failure is
            // recorded in the debug log.
            Assert.DoesNotContain("Failed to log", ReadLog("logs", "debugLog.jsd"));
        }

        [Fact]
        public void LibraryEntryPointExitsZero()
        {
            // lib.exe started with no arguments must exit with code 0.
            Assert.Equal(0, Run("lib.exe"));
        }
    }
}
