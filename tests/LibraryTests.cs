/*
 * Exercises the library's property loading, task file lookup and logging by calling them inside
 * the test process. The static constructor makes a new temporary folder the current directory
 * before any test runs, so data and log files the library places there stay apart from other runs.
 * Each test writes its input files under that folder, calls the library and checks both the
 * returned values and the files left behind.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Xunit;

namespace tests
{
    /// <summary>
    /// The library in process. Paths hangs every folder off the current directory when it is
    /// first used, so the class moves to a fresh folder before that.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Static, so all tests in the class share one folder and must use distinct file names.
        /// </summary>
        private static readonly String start = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        static LibraryTests()
        {
            // The static field initializer runs before this body, so the folder already exists
            // when it becomes current.
            Environment.CurrentDirectory = start;
        }

        [Fact]
        public void LoadPropertiesSplitsAtFirstEqualsAndCreatesMissingFile()
        {
            String file = Path.Combine(start, "props.jsd");
            // The first line expects key "a" and value "b=c  ": split at the first '=', with the
            // leading space of the value trimmed and the trailing spaces kept. The line without
            // '=' is dropped, which is why exactly one entry is expected.
            File.WriteAllText(file, " a = b=c  \nno separator\n");

            NameValueCollection nvc = lib.UtilityMethods.loadProperties(file);

            Assert.Single(nvc);
            Assert.Equal("b=c  ", nvc["a"]);

            NameValueCollection defaults = new NameValueCollection();
            defaults.Add("a", "default a");
            defaults.Add("d", "default d");
            // Values from the file win over defaults for the same key, and default keys absent
            // from the file are filled in.
            nvc = lib.UtilityMethods.loadProperties(file, defaults);
            Assert.Equal("b=c  ", nvc["a"]);
            Assert.Equal("default d", nvc["d"]);

            String missing = Path.Combine(start, "missing.jsd");
            // A missing file yields an empty collection and is created by the call.
            Assert.Empty(lib.UtilityMethods.loadProperties(missing));
            Assert.True(File.Exists(missing));
        }

        [Fact]
        public void ReadsTaskParametersAndFindsTaskFileByTitle()
        {
            // Relative to start, since start is the current directory.
            String folder = Directory.CreateDirectory(Path.Combine(start, "data", "tasks", "group")).FullName;
            File.WriteAllText(Path.Combine(folder, "Backup"), "Task.PARAMETERS1=copy\n");

            String found = lib.ReadData.getTaskFilepath("Backup");
            Assert.Equal("Backup", new FileInfo(found).Name);
            // Only a whole file name matches; "Back" is a prefix of "Backup" and finds nothing.
            Assert.Equal("", lib.ReadData.getTaskFilepath("Back"));

            String moved = Path.Combine(Directory.CreateDirectory(Path.Combine(start, "data", "tasks", "other")).FullName, "Backup");
            // The next lookup must return the new path, so the location is found again on each
            // call.
            File.Move(found, moved);
            found = lib.ReadData.getTaskFilepath("Backup");
            Assert.Equal(moved, found);

            String[] par = lib.ReadData.getTaskParameters(found);
            // 51 slots are expected, with PARAMETERS1 at index 1 and unset slots as empty strings,
            // not null.
            Assert.Equal(51, par.Length);
            Assert.Equal("copy", par[1]);
            Assert.Equal("", par[2]);
        }

        [Fact]
        public void LogAppendsTimestampedLinesAndDropsBlankOnes()
        {
            FileInfo file = new FileInfo(Path.Combine(start, "test.log"));

            lib.Log.log(file, "first");
            lib.Log.log(file, "   ");
            lib.Log.log(file, "second");

            String[] lines = File.ReadAllLines(file.FullName);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("     first", lines[0]);
            // A non-empty prefix must come before the five spaces and the message.
            Assert.NotEqual("     first", lines[0]);
            Assert.EndsWith("     second", lines[1]);
        }

        [Fact]
        public void DebugWritesMessageAndStackTrace()
        {
            try
            {
                throw new InvalidOperationException("broken step");
            }
            catch (Exception e)
            {
                lib.Log.debug(e);
            }

            String debugLog = File.ReadAllText(lib.Log.debugLogFileInfo.FullName);
            Assert.Contains("broken step", debugLog);
            // The throwing method's name can only come from the stack trace.
            Assert.Contains(nameof(DebugWritesMessageAndStackTrace), debugLog);
        }
    }
}
