/*
 * Stand-in for Infragistics.Documents.Reports.Report.Section of the outside report library: the
 * section, which holds pages and flowing content in insertion order, and the page, which holds
 * texts, tables, images and canvases at positions in points from its top-left corner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Section
{
    public interface ISection
    {
        ISectionPage AddPage();
        IText AddText();
        ITable AddTable();
        PageSize PageSize { get; set; }
        Margins PageMargins { get; set; }
        PageOrientation PageOrientation { set; }
        PageNumbering PageNumbering { get; }
        IEnumerable Content { get; }
    }

    public interface ISectionPage
    {
        float Width { set; }
        float Height { set; }
        IText AddText(float x, float y);
        ITable AddTable(float x, float y);
        IImage AddImage(Image image, float x, float y);
        ICanvas AddCanvas(float x, float y);
        ICanvas AddCanvas();
    }

    /// <summary>
    /// Pages from AddPage keep their own size. Texts and tables added to the section itself flow
    /// over pages of PageSize (sides swapped for landscape) within PageMargins; a run of them starts
    /// on a new page.
    /// </summary>
    internal class ReportSection : ISection
    {
        internal readonly List<object> Items = new List<object>();
        internal PageOrientation Orientation;

        public ReportSection()
        {
            PageSize = new PageSize(595.28f, 841.89f);
            PageMargins = new Margins(0, 0, 0, 0);
            PageNumbering = new PageNumbering();
        }

        public ISectionPage AddPage()
        {
            var page = new SectionPage();
            Items.Add(page);
            return page;
        }

        public IText AddText()
        {
            var text = new TextItem();
            Items.Add(text);
            return text;
        }

        public ITable AddTable()
        {
            var table = new ReportTable();
            Items.Add(table);
            return table;
        }

        public PageSize PageSize { get; set; }
        public Margins PageMargins { get; set; }

        public PageOrientation PageOrientation
        {
            set { Orientation = value; }
        }

        public PageNumbering PageNumbering { get; private set; }

        public IEnumerable Content
        {
            get { return Items; }
        }
    }

    /// <summary>
    /// A4 portrait unless Width and Height are set.
    /// </summary>
    internal class SectionPage : ISectionPage
    {
        internal float PageWidth = 595.28f, PageHeight = 841.89f;
        internal readonly List<object> Items = new List<object>();

        public float Width
        {
            set { PageWidth = value; }
        }

        public float Height
        {
            set { PageHeight = value; }
        }

        public IText AddText(float x, float y)
        {
            var text = new TextItem { X = x, Y = y };
            Items.Add(text);
            return text;
        }

        public ITable AddTable(float x, float y)
        {
            var table = new ReportTable { X = x, Y = y };
            Items.Add(table);
            return table;
        }

        public IImage AddImage(Image image, float x, float y)
        {
            var placed = new PlacedImage { Image = image, X = x, Y = y };
            Items.Add(placed);
            return placed;
        }

        public ICanvas AddCanvas(float x, float y)
        {
            var canvas = new Canvas { X = x, Y = y };
            Items.Add(canvas);
            return canvas;
        }

        public ICanvas AddCanvas()
        {
            return AddCanvas(0, 0);
        }
    }

    /// <summary>
    /// Drawn at its natural size unless Width is set; with KeepRatio the height follows the width.
    /// </summary>
    internal class PlacedImage : IImage
    {
        internal Image Image;
        internal float X, Y;

        public bool KeepRatio { internal get; set; }
        public Width Width { internal get; set; }
    }

    /// <summary>
    /// Each line keeps the pen that was set when it was drawn.
    /// </summary>
    internal class Canvas : ICanvas
    {
        internal float X, Y;
        internal readonly List<Tuple<Pen, float, float, float, float>> Lines = new List<Tuple<Pen, float, float, float, float>>();

        public Pen Pen { internal get; set; }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            Lines.Add(Tuple.Create(Pen ?? Pens.Black, x1, y1, x2, y2));
        }
    }
}
