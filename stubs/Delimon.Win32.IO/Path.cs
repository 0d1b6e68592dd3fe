// Stand-in for the Windows long-path library Delimon.Win32.IO (not served by any registry):
// the Path members the project calls, handed on to System.IO.Path.
namespace Delimon.Win32.IO
{
    public static class Path
    {
        public static string GetFullPath(string path) { return System.IO.Path.GetFullPath(path); }

        public static string GetDirectoryName(string path) { return System.IO.Path.GetDirectoryName(path); }

        public static string GetFileName(string path) { return System.IO.Path.GetFileName(path); }

        public static string GetPathRoot(string path) { return System.IO.Path.GetPathRoot(path); }

        public static string GetFileNameWithoutExtension(string path) { return System.IO.Path.GetFileNameWithoutExtension(path); }

        public static string GetExtension(string path) { return System.IO.Path.GetExtension(path); }
    }
}
