/*
 * Abstract base for importers that yield the XmlRepresentation of a recognized file.
 */
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    /// <summary>
    /// Импортер файла распознанного формата
    /// </summary>
    public abstract class FileImporterBase
    {
        /// <summary>
        /// Implementations must assign protocol before returning, since it is an out parameter.
        /// </summary>
        public abstract XmlRepresentation Import(out TransformationProtocol protocol, IProcessProgress progress);
    }
}
