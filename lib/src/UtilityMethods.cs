using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;

namespace lib
{
    /// <summary>
    /// Reads key=value data files into NameValueCollection objects.
    /// </summary>
    public class UtilityMethods
    {
        /// <summary>
        /// This method returns all the properties of a data file whose 
        /// filepath (including file name) is specified
        /// </summary>
        /// <param name="filePath">The filepath of the data file</param>
        /// <returns>The NameValueCollection for all the properties of the data file</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static NameValueCollection loadProperties(String filePath)
        {
            try
            {
                return loadProperties(filePath, null);
            }
            catch (Exception e)
            {
                Log.log(Log.debugLogFileInfo, "Failed to read property file: " + new FileInfo(filePath).Name);
                Log.debug(e);
                return null;
            }
        }

        /// <summary>
        /// This method returns all the properties of a data file whose 
        /// filepath (including file name) is specified
        /// </summary>
        /// <param name="filePath">The filepath of the data file</param>
        /// <param name="defaults">The default name-value pairs</param>
        /// <returns>The NameValueCollection for all the properties of the data file</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static NameValueCollection loadProperties(String filePath, NameValueCollection defaults)
        {
            try
            {
                NameValueCollection nvc;
                // Seeded from defaults; a key read from the file replaces its default further down.
                if (defaults == null)
                {
                    nvc = new NameValueCollection();
                }
                else
                {
                    nvc = new NameValueCollection(defaults);
                }
                FileInfo fi = new FileInfo(filePath);

                if (!File.Exists(fi.FullName))
                {
                    // A missing file is created empty as a side effect of reading, so this leaves
                    // files behind for any path queried.
                    File.Create(fi.FullName).Close();
                }

                NameValueCollection read = new NameValueCollection();

                FileStream fis = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read);
                StreamReader rw = new StreamReader(fis);
                String line = "";
                while ((line = rw.ReadLine()) != null)
                {
                    // The split is at the first '=', so values may contain '='. For "a = b=c" the
                    // key is "a" and the value is " b=c". Lines without '=' are skipped.
                    int idx = line.IndexOf("=");
                    if (idx != -1)
                    {
                        String key = line.Substring(0, idx);
                        key = key.Trim();
                        String value = line.Substring(idx + 1);
                        // An empty character array trims whitespace from the start, the same as
                        // TrimStart() with no arguments. Trailing spaces are kept.
                        value = value.TrimStart(new char[] { });
                        read.Add(key, value);
                    }
                }
                rw.Close();
                fis.Close();
                foreach (String name in read)
                {
                    nvc.Set(name, read[name]);
                }
                return nvc;
            }
            catch (Exception e)
            {
                Log.log(Log.debugLogFileInfo, "Failed to read property file: " + new FileInfo(filePath).Name);
                Log.debug(e);
                return null;
            }
        }
    }
}
