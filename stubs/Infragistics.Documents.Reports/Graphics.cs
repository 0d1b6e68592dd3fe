/*
 * Stand-in for Infragistics.Documents.Reports.Graphics of the outside report library: colors,
 * brushes, pens, fonts, images and the canvas pen, as far as the callers use them.
 */
using System.Drawing.Imaging;
using System.IO;
using Infragistics.Documents.Reports.Utils;
using PdfSharp.Drawing;

namespace Infragistics.Documents.Reports.Graphics
{
    public struct Color
    {
        internal readonly byte R, G, B;

        internal Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }

    public static class Colors
    {
        public static readonly Color Black = new Color(0, 0, 0);
    }

    public class Brush
    {
        internal readonly Color Color;

        internal Brush(Color color)
        {
            Color = color;
        }
    }

    public static class Brushes
    {
        public static readonly Brush Black = new Brush(Colors.Black);
    }

    public enum DashStyle
    {
        Solid,
        DashDotDot
    }

    public class Pen
    {
        internal readonly DashStyle DashStyle;

        public Pen(Color color) : this(color, 1)
        {
        }

        public Pen(Color color, float width) : this(color, width, DashStyle.Solid)
        {
        }

        public Pen(Color color, float width, DashStyle dashStyle)
        {
            Color = color;
            Width = width;
            DashStyle = dashStyle;
        }

        public Color Color { get; private set; }
        public float Width { internal get; set; }
    }

    public static class Pens
    {
        public static readonly Pen Black = new Pen(Colors.Black);
        public static readonly Pen White = new Pen(new Color(255, 255, 255));
    }

    public enum FontStyle
    {
        Bold = 1,
        Italic = 2
    }

    /// <summary>
    /// Any name holding "Courier" is drawn with DejaVu Sans Mono, any other with DejaVu Sans.
    /// </summary>
    public class Font
    {
        internal bool Italic;

        public Font(string name, float size)
        {
            Name = name;
            Size = size;
        }

        public Font(string name, float size, FontStyle style) : this(name, size)
        {
            Bold = (style & FontStyle.Bold) != 0;
            Italic = (style & FontStyle.Italic) != 0;
        }

        public string Name { get; private set; }
        public float Size { get; private set; }
        public bool Bold { internal get; set; }
    }

    public static class Fonts
    {
        public static readonly Font Arial = new Font("Arial", 10);
    }

    public enum ImageCompressors
    {
        Flate
    }

    /// <summary>
    /// PDFsharp compresses every image with Flate itself, so the choice is only kept.
    /// </summary>
    public class ImagePreferences
    {
        public ImageCompressors Compressor { internal get; set; }
    }

    public class Image
    {
        internal readonly System.Drawing.Image Source;
        private XImage _xImage;

        public Image(System.Drawing.Image image)
        {
            Source = image;
            Preferences = new ImagePreferences();
        }

        public Image(string path) : this(System.Drawing.Image.FromFile(path))
        {
        }

        public ImagePreferences Preferences { get; private set; }

        /// <summary>
        /// Images stay in memory; nothing is written to the buffer.
        /// </summary>
        public void Attach(FileBuffer fileBuffer)
        {
        }

        /// <summary>
        /// The image as PNG for PDFsharp, made once and shared by every report that draws it.
        /// </summary>
        internal XImage XImage
        {
            get
            {
                if (_xImage == null)
                {
                    var stream = new MemoryStream();
                    Source.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    _xImage = XImage.FromStream(stream);
                }
                return _xImage;
            }
        }
    }

    public interface IGraphics
    {
        Pen Pen { set; }
    }
}

namespace Infragistics.Documents.Reports.Graphics.Filled
{
    /// <summary>
    /// The callers import this namespace but use nothing in it; a type is needed for it to exist.
    /// </summary>
    internal static class Placeholder
    {
    }
}
