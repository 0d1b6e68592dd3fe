/*
 * Importer for a file that was already read during recognition; it returns, unchanged, the
 * representation it was built with.
 */
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    /// <summary>
    /// Импортер XML-файла, формат которого определен при распознавании
    /// </summary>
    internal class XmlFileImporter : FileImporterBase
    {
        private readonly XmlRepresentation _representation;

        public XmlFileImporter(XmlRepresentation representation)
        {
            _representation = representation;
        }

        /// <summary>
        /// No work remains, so progress goes straight to done and the protocol is always empty,
        /// which gives Success.
        /// </summary>
        public override XmlRepresentation Import(out TransformationProtocol protocol, IProcessProgress progress)
        {
            progress.StepCount = 1;
            protocol = new TransformationProtocol();
            progress.CompletedSteps = 1;
            return _representation;
        }
    }
}
