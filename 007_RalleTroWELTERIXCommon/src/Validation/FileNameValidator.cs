/*
 * Decides whether a file name is acceptable: the names meta.xml and card.xml are rejected,
 * ignoring case, unless the ValidationImageName.Disable app setting parses as true.
 */
namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Configuration;
    using System.Text.RegularExpressions;

    public static class FileNameValidator
    {
        // Имя тома должно быть произвольным, за исключением его названия равному meta.xml или card.xml
        private const string _fileNameRegex = @"^(?!meta.xml$|card.xml$)";

        public static bool IsNameValid(string fileName)
        {
            bool disable;
            // A missing or unparsable setting leaves validation on.
            bool validationDisable = bool.TryParse(ConfigurationManager.AppSettings["ValidationImageName.Disable"], out disable) && disable;
            if (!validationDisable && !Regex.IsMatch(fileName, _fileNameRegex, RegexOptions.IgnoreCase))
            {
                return false;
            }
            return true;
        }
    }
}
