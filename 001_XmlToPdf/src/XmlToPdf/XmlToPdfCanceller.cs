/*
 * Holds a cancel flag: Cancel sets _terminate, which derived classes read.
 */
namespace XmlToPdf
{
    public class XmlToPdfCanceller
    {
        protected bool _terminate = false;

        public void Cancel()
        {
            _terminate = true;
        }
    }
}
