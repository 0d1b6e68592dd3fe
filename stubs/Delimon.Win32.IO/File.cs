// Stand-in for the Windows long-path library Delimon.Win32.IO (not served by any registry):
// File.Open and the enums it takes, handed on to System.IO with the same values.
namespace Delimon.Win32.IO
{
    public enum FileMode { Create = 2, Open = 3 }

    public enum FileAccess { Read = 1, Write = 2 }

    public enum FileShare { None = 0, Read = 1 }

    public static class File
    {
        public static System.IO.Stream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return System.IO.File.Open(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access, (System.IO.FileShare)share);
        }
    }
}
