/*
 * Wraps a file path: Filename is the last path component, and each CreateContentStream call opens
 * a new read-only stream that other readers may share.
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

        /// <summary>
        /// The class holds no open stream, so each stream from CreateContentStream must be disposed
        /// by whoever asked for it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
