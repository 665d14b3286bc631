/*
 * Turns a task's data file into a fixed array of parameter values and finds a task file by name
 * under the tasks folder. getTaskParameters reads the file through UtilityMethods.loadProperties
 * and picks out the keys in PARAMETERS by index. getTaskFilepath clears the shared taskFilepaths
 * list, lets the recursive DirSearch fill it with every entry under Paths.TASKS_FOLDER, then scans
 * it for a matching name. Failures go to the debug log and become a null or empty-string result
 * instead of an exception.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Specialized;

namespace lib
{
    /// <summary>
    /// This class reads the data files given its filePath and returns all the 
    /// parameters for a task or other data file and its values.
    /// </summary>
    public class ReadData
    {
        /// <summary>
        /// Fifty-one keys, indices 0 to 50; position i here is position i in the array
        /// getTaskParameters returns, so inserting or reordering a key shifts every caller's
        /// indices.
        /// </summary>
        public static readonly String[] PARAMETERS = new String[] { "Task.PARAMETERS0",
                                                             "Task.PARAMETERS1",
                                                             "Task.PARAMETERS2",
                                                             "Task.PARAMETERS3",
                                                             "Task.PARAMETERS4",
                                                             "Task.PARAMETERS5",
                                                             "Task.PARAMETERS6",
                                                             "Task.PARAMETERS7",
                                                             "Task.PARAMETERS8",
                                                             "Task.PARAMETERS9",
                                                             "Task.PARAMETERS10",
                                                             "Task.PARAMETERS11",
                                                             "Task.PARAMETERS12",
                                                             "Task.PARAMETERS13",
                                                             "Task.PARAMETERS14",
                                                             "Task.PARAMETERS15",
                                                             "Task.PARAMETERS16",
                                                             "Task.PARAMETERS17",
                                                             "Task.PARAMETERS18",
                                                             "Task.PARAMETERS19",
                                                             "Task.PARAMETERS20",
                                                             "Task.PARAMETERS21",
                                                             "Task.PARAMETERS22",
                                                             "Task.PARAMETERS23",
                                                             "Task.PARAMETERS24",
                                                             "Task.PARAMETERS25",
                                                             "Task.PARAMETERS26",
                                                             "Task.PARAMETERS27",
                                                             "Task.PARAMETERS28",
                                                             "Task.PARAMETERS29",
                                                             "Task.PARAMETERS30",
                                                             "Task.PARAMETERS31",
                                                             "Task.PARAMETERS32",
                                                             "Task.PARAMETERS33",
                                                             "Task.PARAMETERS34",
                                                             "Task.PARAMETERS35",
                                                             "Task.PARAMETERS36",
                                                             "Task.PARAMETERS37", 
                                                             "Task.PARAMETERS38", 
                                                             "Task.PARAMETERS39", 
                                                             "Task.PARAMETERS40", 
                                                             "Task.PARAMETERS41", 
                                                             "Task.PARAMETERS42", 
                                                             "Task.PARAMETERS43", 
                                                             "Task.PARAMETERS44", 
                                                             "Task.PARAMETERS45", 
                                                             "Task.PARAMETERS46", 
                                                             "Task.PARAMETERS47", 
                                                             "Task.PARAMETERS48", 
                                                             "Task.PARAMETERS49", 
                                                             "Task.PARAMETERS50", };

        /// <summary>
        /// Shared; every DirSearch call appends to it, and getTaskFilepath clears it before each
        /// scan so that no stale path from an earlier scan can win.
        /// </summary>
        public static ArrayList taskFilepaths = new ArrayList();

        /// <summary>
        /// This method returns the parameters of a particular task.
        /// </summary>
        /// <param name="taskPath">
        /// The filepath of the task whose parameters are required.
        /// </param>
        /// <returns>
        /// The array of the task parameters.
        /// </returns>
        public static String[] getTaskParameters(String taskPath)
        {
            // Sized from PARAMETERS so the result has one slot per key, whether or not the file
            // defines it.
            String[] data = new String[PARAMETERS.Length];
            try
            {
                // loadProperties creates an empty file when none exists, so a missing task yields
                // all empty strings; when it fails it returns null, the indexer below then throws,
                // and the catch turns that into a null result.
                NameValueCollection parameterValues = UtilityMethods.loadProperties(taskPath);
                String parameter;
                for (int i = 0; i < data.Length; i++)
                {
                    parameter = PARAMETERS[i];
                    // A key absent from the file becomes "" rather than null. For example, a file
                    // with the line Task.PARAMETERS3=abc gives data[3] = "abc" and "" in every
                    // other slot; a key written twice comes back as both values joined by a comma,
                    // since loadProperties collects them with NameValueCollection.Add.
                    data[i] = parameterValues[parameter] == null ? "" : parameterValues[parameter];
                }
            }
            catch (Exception e)
            {
                Log.debug(e);
                // Callers must handle null here, which differs from the all-empty array returned
                // for a file holding none of the keys.
                return null;
            }
            return data;
        }

        /// <summary>
        /// This method gets the filepath of the task given its title
        /// </summary>
        /// <param name="taskTitle">The title of the task as it is displayed in the view</param>
        /// <returns>The filepath of the task whose title is specified as the parameter</returns>
        public static String getTaskFilepath(String taskTitle)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(Paths.TASKS_FOLDER);
                taskFilepaths.Clear();
                // Fills taskFilepaths with the full path of every file and folder at any depth.
                DirSearch(dir.FullName);
                String s;
                for (int i = 0; i < taskFilepaths.Count; i++)
                {
                    // Compares the last path segment, extension included, exactly and
                    // case-sensitively, so the title must be the full file name. Folders are in
                    // the list too and can match. The first hit wins, and entries directly in
                    // TASKS_FOLDER come before anything inside its subfolders.
                    s = new FileInfo(taskFilepaths[i].ToString()).Name;
                    if (s.Equals(taskTitle))
                    {
                        return taskFilepaths[i].ToString();
                    }
                }
                // An empty string, not null, means no entry matched.
                return "";
            }
            catch (Exception e)
            {
                Log.debug(e);
                return "";
            }
        }

        /// <summary>
        /// Depth-first walk that appends to taskFilepaths without clearing it, so a direct call
        /// adds to whatever the last scan left. An exception while reading one folder ends the walk
        /// of that folder only; entries already added and sibling folders are kept.
        /// </summary>
        public static void DirSearch(String sDir)
        {
            try
            {
                // GetFileSystemEntries returns subfolders as well as files, so each folder is
                // listed before its own contents.
                foreach (String f in Directory.GetFileSystemEntries(sDir))
                {
                    taskFilepaths.Add(f);
                }
                foreach (String d in Directory.GetDirectories(sDir))
                {
                    DirSearch(d);
                }
            }
            catch (Exception ee)
            {
                // Written to both the debug log and the output log, then swallowed so the caller
                // still gets a partial list.
                Log.debug(ee);
                Log.log(Log.outputLogFileInfo, ee.Message);
            }
        }
    }
}
