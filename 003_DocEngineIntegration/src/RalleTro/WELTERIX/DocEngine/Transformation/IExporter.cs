/*
 * Contract for writing a set of XmlRepresentation documents into one output stream.
 */
using System.Collections.Generic;
using System.IO;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    public interface IExporter
    {
        /// <summary>
        /// Implementations hand back their errors through protocol.
        /// </summary>
        void Export(IEnumerable<XmlRepresentation> representations, Stream stream, out TransformationProtocol protocol, IProcessProgress progress);
    }
}
