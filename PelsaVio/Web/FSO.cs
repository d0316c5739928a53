using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;

namespace PelsaVio.Web
{
    /// <summary>File system helpers; paths are physical unless said otherwise. Real IO errors are thrown.</summary>
    public static class FSO
    {
        public static bool FileValid(string path)
        {
            return File.Exists(path);
        }

        /// <summary>Byte length as text; "0" when the file is missing.</summary>
        public static string FileSize(string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length.ToString() : "0";
        }

        /// <summary>Whole text file (encoding from its BOM, else UTF-8).</summary>
        public static string ReadFile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>Creates or overwrites the file as UTF-8 with BOM.</summary>
        public static void WriteFile(string path, string content)
        {
            File.WriteAllText(path, content, new UTF8Encoding(true));
        }

        /// <summary>The direct subfolders of dir: key = folder name, value = full path.</summary>
        public static SortedList FolderLsit(string dir)
        {
            SortedList list = new SortedList();
            foreach (DirectoryInfo d in new DirectoryInfo(dir).GetDirectories())
                list[d.Name] = d.FullName;
            return list;
        }

        /// <summary>Deletes a folder with everything in it (or a file); nothing when missing.</summary>
        public static void Del(string path)
        {
            string p = path.TrimEnd('/', '\\');
            if (Directory.Exists(p)) Directory.Delete(p, true);
            else if (File.Exists(p)) File.Delete(p);
        }

        /// <summary>Copies the contents of srcDir into destDir, subfolders included, overwriting files.</summary>
        public static void Copy(string srcDir, string destDir)
        {
            Directory.CreateDirectory(destDir);
            foreach (string file in Directory.GetFiles(srcDir))
                File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(srcDir))
                Copy(dir, Path.Combine(destDir, Path.GetFileName(dir)));
        }

        /// <summary>Extension with the dot, e.g. ".jpg".</summary>
        public static string GetExtension(string fileName)
        {
            return Path.GetExtension(fileName);
        }

        /// <summary>ext is one of the "|"-separated list (case-insensitive).</summary>
        public static bool ExtensionValid(string ext, string list)
        {
            if (string.IsNullOrEmpty(ext)) return false;
            foreach (string item in list.Split('|'))
                if (string.Equals(item, ext, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>The upload root as an app-absolute URL ending in "/".</summary>
        public static string GetUploadPath()
        {
            return VirtualPathUtility.ToAbsolute("~/UpLoad/");
        }

        /// <summary>A new unique name keeping the extension (lower-case).</summary>
        public static string RandomFileName(string originalName)
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + Function.RandNum(4) + Path.GetExtension(originalName).ToLowerInvariant();
        }

        /// <summary>Makes sure the folder of the file path exists.</summary>
        public static bool PathExists(string physicalFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(physicalFilePath));
            return true;
        }
    }
}
