/*
 * Defines conversion of a source file using a format file name while reporting to a progress
 * tracker: to a given result path, returning a flag, or into a directory, returning a result
 * object.
 */
using System;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace Jalmevo.WELTERIX.DocEngine.Interaction
{
    public interface IDocumentConverter           
    {
        bool Convert(String sourceFilePath, String resultFilePath, String formatFileName, IProcessProgress processProgress);

        IDocumentConverterResult ConvertToDirectory(String sourceFilePath, String resultDirectoryPath, String formatFileName, IProcessProgress processProgress);
    }
}
