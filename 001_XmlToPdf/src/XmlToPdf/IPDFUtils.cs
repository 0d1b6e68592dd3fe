/*
 * Declares MergePDFs, which joins input PDFs in their enumeration order into one output file and
 * returns success.
 */
using System.Collections.Generic;

namespace XmlToPdf
{
	public interface IPDFUtils
	{
		/// <summary>
		/// merge én or more pdf files into one file
		/// Note inputFilenames: files must be written in desired merge sequence
		/// order if isDeleteInputPDFs==true return true if success
		/// </summary>
		bool MergePDFs (IEnumerable<string> inputFilenames, string outFilename, bool isDeleteInputPDFs);
	}
}
