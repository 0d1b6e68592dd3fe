/*
 * Provides the shared helpers and state for the PDF renderers. The reflection helpers read the
 * [XmlEnum] name of an enum value and follow a dotted property path through an object graph.
 * ProcException joins exception messages into one line, and GetBool parses booleans without
 * throwing. GlobalParams carries the text styles, images, pen, page counters and page size that
 * rendering code shares, plus a FileBuffer that Dispose closes. NdsException tags a message with
 * an XML file number, and TableParams groups the formatting for one table cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
namespace XmlToPdf.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// Gives the name from the [XmlEnum] attribute on the member that matches value.ToString().
        /// It returns an empty string when TEnum is not an enum, when no member matches, or when
        /// the member has no such attribute.
        /// </summary>
        public static string GetXmlEnumAttributeValueFromEnum<TEnum>(this TEnum value)
        where TEnum : struct, IConvertible
        {
            var xmlEnum = typeof(TEnum);
            if (!xmlEnum.IsEnum)
                return string.Empty;
            // An undefined value such as (TEnum)99 prints as "99", which names no member, so the
            // method returns an empty string.
            var xmlEnumMember = xmlEnum.GetMember(value.ToString()).FirstOrDefault();
            if (xmlEnumMember == null)
                return string.Empty;
            // Inherited attributes are not searched, and only the first XmlEnumAttribute counts.
            var xmlEnumAttr = xmlEnumMember
                              .GetCustomAttributes(false)
                              .OfType<XmlEnumAttribute>()
                              .FirstOrDefault();
            if (xmlEnumAttr == null)
                return string.Empty;
            return xmlEnumAttr.Name;
        }

        /// <summary>
        /// Resolves each dot-separated segment as a public property on the runtime type of the
        /// current object. For "Header.Date", it reads obj.Header and then Header.Date. A null
        /// value or a missing property at any step returns null instead of throwing, but a null
        /// name throws on Split.
        /// </summary>
        public static object GetPropValue(this object obj, string name)
        {
            foreach (string part in name.Split('.'))
            {
                if (obj == null)
                    return null;
                PropertyInfo prop = obj.GetType().GetProperty(part);
                if (prop == null)
                    return null;
                obj = prop.GetValue(obj, null);
            }
            return obj;
        }

        /// <summary>
        /// A null result becomes default(T), so 0 for int or null for reference types. Otherwise
        /// the value is unboxed or cast without conversion, so a boxed int read as long throws
        /// InvalidCastException.
        /// </summary>
        public static T GetPropValue<T>(this object obj, string name)
        {
            var retVal = GetPropValue(obj, name);
            if (retVal == null)
                return default(T);

            return (T)retVal;
        }           

        /// <summary>
        /// Only one level of InnerException is included. With no inner exception the text ends in a
        /// space: ("Load failed:", ex) gives "Load failed: &lt;message&gt; ".
        /// </summary>
        public static string ProcException(string errMsg, Exception ex)
        {
            return $"{errMsg} {ex.Message} {(ex.InnerException == null ? string.Empty : ex.InnerException.Message)}";
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case with surrounding whitespace, and
        /// null gives false. Text such as "1" or "yes" throws FormatException, which is caught here
        /// so the method returns false.
        /// </summary>
        public static bool GetBool(string str)
        {
            try
            {
                return Convert.ToBoolean(str);
            }
            catch (Exception )
            {
                return false;
            }
        }

        private static readonly Dictionary<string, XmlSerializer> Serializers = new Dictionary<string, XmlSerializer>();

        /// <summary>
        /// An XmlSerializer built with a root override generates a new assembly that is never
        /// unloaded, so one is kept for each type and root element and reused.
        /// </summary>
        public static XmlSerializer GetSerializer(Type type, XmlRootAttribute root)
        {
            lock (Serializers)
            {
                XmlSerializer serializer;
                var key = type.FullName + "/" + root.ElementName;
                if (!Serializers.TryGetValue(key, out serializer))
                    Serializers[key] = serializer = new XmlSerializer(type, root);
                return serializer;
            }
        }

        /// <summary>
        /// The values run from 0 to 7 in the declared order.
        /// </summary>
        public enum FileNumber { FileMain, File8, File81, File9, File91, File10, File11, File12 };
    }

    public class GlobalParams : IDisposable
    {
        public TableParams TableParams { get; set; }

        public Infragistics.Documents.Reports.Utils.FileBuffer FileBuffer { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style NormalTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style NormalTextStyle10 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style LessTextStyle8 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style LessTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style LessTextStyle6 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style BigTextStyle16 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style BoldTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style BoldTextStyle6 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style BoldTextStyle8 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style ItalicTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style ItalicTextStyle7 { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style TitleTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style LessTitleTextStyle { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style SmallTextStyle { get; set; }
        public Dictionary<string, Infragistics.Documents.Reports.Graphics.Image> Images { get; set; }
        public Infragistics.Documents.Reports.Graphics.Pen LinePen { get; set; }
        public int TotalPages { get; set; }
        public int PageNumber { get; set; }
        public int PdfLimitPages { get; set; }
        public int TotalPdfFiles { get; set; }
        public bool BlankPages { get; set; }
        public DateTime? DocumentDate { get; set; }
        public float PageHeight { get; set; }
        public float PageWidth { get; set; }
        public float SizeCoef { get; set; }
        public bool isNewVisNds { get; set; }
        public string versForm { get; set; }

        /// <summary>
        /// Only FileBuffer is closed, and when it is null nothing happens. Styles, images and the
        /// pen are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (FileBuffer != null)
                FileBuffer.Close();
        }
    }

    /// <summary>
    /// Exceptions from parsing xml fns
    /// </summary>
    public class NdsException : Exception
    {
        /// <summary>
        /// XmlFileNumber
        /// </summary>
        public int XmlFileNumber { get; set; }

        /// <summary>
        /// Constructor exceptions with xmlfilenumber
        /// </summary>
        /// <param name="xmlFileNumber"></param>
        /// <param name="message"></param>
        public NdsException(int xmlFileNumber, string message)
            : base(message)
        {
            // The setter is public, so a handler can still change the file number after
            // construction.
            XmlFileNumber = xmlFileNumber;
        }
    }

    /// <summary>
    /// Formatting for a single table cell; GlobalParams.TableParams holds the current instance.
    /// </summary>
    public class TableParams
    {
        public Infragistics.Documents.Reports.Report.Borders TableBorders { get; set; }
        public ContentAlignment CellAlignment { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Infragistics.Documents.Reports.Report.Width CellWidth { get; set; }
        public Infragistics.Documents.Reports.Report.Height CellHeight { get; set; }
        public Infragistics.Documents.Reports.Report.Text.Style TextStyle { get; set; }
    }
}
