/*
 * Wraps a file path, exposing its file name and opening it read-only through Delimon.Win32.IO
 * while other readers are allowed; each call opens a new stream the caller must close.
 */
using System;
using Delimon.Win32.IO;

namespace XmlToPdf
{
    public class SourceFile : ISourceFile, IDisposable
    {
        private readonly string _fullFilePath;

        public SourceFile(string fullFilePath)
        {
            _fullFilePath = fullFilePath;
        }

        public string Filename
        {
            get { return Path.GetFileName(_fullFilePath); }
        }

        public System.IO.Stream CreateContentStream()
        {
            return File.Open(_fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public void Dispose()
        {

        }
    }
}
