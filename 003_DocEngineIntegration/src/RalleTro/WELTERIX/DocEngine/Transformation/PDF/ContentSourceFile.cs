/*
 * Adapts an in-memory XmlRepresentation to the visualizer's ISourceFile, so a document can be
 * rendered straight from memory.
 */
using System.IO;
using XmlToPdf;

namespace RalleTro.WELTERIX.DocEngine.Transformation.PDF
{
    /// <summary>
    /// Исходный файл визуализатора из содержимого в памяти
    /// </summary>
    internal class ContentSourceFile : ISourceFile
    {
        private readonly XmlRepresentation _representation;

        public ContentSourceFile(XmlRepresentation representation)
        {
            _representation = representation;
        }

        public string Filename
        {
            get { return _representation.FileName; }
        }

        public Stream CreateContentStream()
        {
            // Each call wraps the same byte array in a fresh stream, so every read starts at
            // position zero.
            return new MemoryStream(_representation.Content);
        }

        /// <summary>
        /// Nothing to release here: the representation holds the bytes.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
