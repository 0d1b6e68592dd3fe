/*
 * Declares the conversion contracts. IXmlToPdf turns one XML path, or a batch in ConvertParams,
 * into PDFs, and IXmlToPdfControlledDeals does the same for controlled-transaction notices from a
 * path or an ISourceFile. The caller supplies delegates for step progress, file progress and
 * errors. A factory receives page, page limit, file number and total files and returns the path or
 * stream for each output PDF. When output is split by pagesPerPdf, the implementation calls that
 * factory again for every new file.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace XmlToPdf
{
    /// <summary>
    /// Input one xml file and get one or more pdf
    /// </summary>
    public interface IXmlToPdf
    {
        /// <summary>
        /// Convert xml file to pdf or pdf files in numbercial pdf mode
        /// </summary>
        /// <param name="inputFile">Path to the xml file</param>
        /// <param name="outputFile">Path to the pdf file</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="nextOutputFilename">Get next output file path callback</param>
        /// <param name="pagesPerPdf">Count pages to split xml to one or more pdf</param>
        /// <param name="progressFiles">Progress file list callback</param>
        /// <param name="blankPages">To concat blank pages</param>
        /// <param name="onlyFirstSection">Only first section visualization</param>
        /// <param name="fc_new_vis_nds">apply new appearance</param>
        /// <param name="versForm">version xml</param>
        /// <returns>Result of the convertation</returns>
        bool Convert(string inputFile, string outputFile, UpdateProgress progress,
                     GetNextOutputFilename nextOutputFilename, int pagesPerPdf, UpdateProgressFiles progressFiles, ReportError reportError,
                     bool blankPages, bool onlyFirstSection, bool fc_new_vis_nds, string versForm);

        /// <summary>
        /// Overload that writes to streams: inputs, output streams, callbacks and string options
        /// all come in one ConvertParams value.
        /// </summary>
        bool Convert(ConvertParams convertParams);        
    }

    /// <summary>
    /// Verification trader form
    /// </summary>
    public interface IXmlToPdfControlledDeals
    {
        /// <summary>
        /// Convert xml file to pdf or pdf files in numbercial pdf mode
        /// </summary>
        /// <param name="InputFile">Path to the xml file</param>
        /// <param name="OutputFile">Path to the pdf file</param>
        /// <param name="Progress">Progress callback</param>
        /// <param name="NextOutputFilename">Get next output file path callback</param>
        /// <param name="PagesPerPDF">Count pages to split xml to one or more pdf</param>
        /// <param name="ProgressFiles">Progress file list callback</param>
        /// <param name="BlankPages">To concat blank pages</param>
        /// <returns>Result of the convertation</returns>
        bool visualizeControlledDeals(string InputFile, string OutputFile, UpdateProgress Progress, GetNextOutputFilename NextOutputFilename, int PagesPerPDF,
                                       UpdateProgressFiles ProgressFiles, bool BlankPages, string formatVersion);

        /// <summary>
        /// Same work as the path overload, except input is read through ISourceFile and each output
        /// PDF goes to a stream from NextOutputStream.
        /// </summary>
        bool visualizeControlledDeals(ISourceFile InputSourceFile, UpdateProgress Progress, GetNextOutputStream NextOutputStream, int PagesPerPDF,
                                       UpdateProgressFiles ProgressFiles, bool BlankPages, string formatVersion);
    }

    /// <summary>
    /// Reports processedStep out of totalSteps.
    /// </summary>
    public delegate void UpdateProgress(int processedStep, int totalSteps);

	/// <summary>
	/// Returns the output path for one PDF, with fileNumber out of totalFiles, together with page
	/// and pageLimit.
	/// </summary>
	public delegate string GetNextOutputFilename(int page, int pageLimit, int fileNumber, int totalFiles);

    public delegate void UpdateProgressFiles(int processedStep, int totalSteps);

    /// <summary>
    /// Gives content through CreateContentStream instead of a path, and is disposable.
    /// </summary>
    public interface ISourceFile : IDisposable
    {
        /// <summary>
        /// Filename xml or zip
        /// </summary>
        string Filename { get; } 
        /// <summary>
        /// File stream
        /// </summary>
        /// <returns>Stream</returns>
        Stream CreateContentStream();
    }

	/// <summary>
	/// Stream counterpart of GetNextOutputFilename, with the same arguments.
	/// </summary>
	public delegate Stream GetNextOutputStream(int page, int pageLimit, int fileNumber, int totalFiles);
    
	/// <summary>
	/// Receives a finished message string.
	/// </summary>
	public delegate void ReportError(string errorMsg);

    /// <summary>
    /// Because this is a struct, a copy shares the same list, dictionaries and delegates, so
    /// changes to SourceFiles or Options through one copy show in every copy.
    /// </summary>
    public struct ConvertParams
    {
        public List<ISourceFile> SourceFiles;
        public UpdateProgress Progress;
        public GetNextOutputStream NextOutputStream;
        public int PagesPerPdf;
        public UpdateProgressFiles ProgressFiles;
        public ReportError ReportError;
        /// <summary>
        /// Both dictionaries are keyed by string; no keys are defined in this interface.
        /// </summary>
        public Dictionary<string, string> Options;
        public Dictionary<string, string> SignParams;
    }
}
