/*
 * Lays out a text table on a Rhino page layout and adds it to the document as a grouped set of
 * polylines, lines and text entities. The header and row components turn text lists into
 * TableHeader and TableRow objects with line breaks removed. The table component gathers these
 * with a location, title, optional dimension styles, buffers and a maximum column width into a
 * Table, which it outputs wrapped as a sheet object. When baked, Table first sizes every column
 * from the wrapped width of its widest cell. It then works downward from the location, placing the
 * title, the header band and each row, and draws a separating line under each band. The Goo
 * wrappers carry rows and headers between components, but they read and write nothing when a
 * definition is saved or loaded.
 */
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Location comes from the SheetObject base. Header may be null and Rows may be empty. A row
    /// may hold fewer cells than the widest row, and its missing cells are left blank.
    /// </summary>
    public class Table : SheetObject
    {
        /// <summary>
        /// A null style falls back to the document's first dimension style at bake time.
        /// </summary>
        public DimensionStyle DimensionStyleTitle = null, DimensionStyleHeader = null, DimensionStyleRow = null;
        public string Title = "";
        public TableHeader Header = null;
        public List<Polyline> HeaderOutlines = new List<Polyline>();
        public List<TableRow> Rows = new List<TableRow>();
        public List<Polyline> RowOutlines = new List<Polyline>();
        /// <summary>
        /// ColumnBuffer pads both sides of every column, and RowBuffer pads above and below each
        /// band.
        /// </summary>
        public double ColumnBuffer = 2, RowBuffer = 2;
        /// <summary>
        /// This is the wrap width for cell text and the cap on a column's text width; the title
        /// instead wraps to the full table width.
        /// </summary>
        public double MaxWidth = 20;

        public Table(Point2d location, IEnumerable<TableRow> rows) : base(location) { Rows.AddRange(rows); }
        public Table(Point2d location, TableHeader header, IEnumerable<TableRow> rows) : this(location, rows) { Header = header; }

        /// <summary>
        /// Adds all table geometry to the page view's document, groups it and returns the ids of
        /// the added objects. When there is neither a header nor any row, it returns an empty list
        /// without adding anything.
        /// </summary>
        internal override List<Guid> BakeGeometry(RhinoPageView v)
        {
            RhinoDoc doc = v.Document;
            DimensionStyle ds1 = DimensionStyleTitle == null ? doc.DimStyles.First() : DimensionStyleTitle;
            DimensionStyle ds2 = DimensionStyleHeader == null ? doc.DimStyles.First() : DimensionStyleHeader;
            DimensionStyle ds3 = DimensionStyleRow == null ? doc.DimStyles.First() : DimensionStyleRow;

            // The column count is the largest cell count among the header and all rows, so
            // columnsData has a slot for every index any row uses.
            int columns = Header == null ? 0 : Header.RowData.Count;
            foreach (TableRow row in Rows)
                columns = Math.Max(row.RowData.Count, columns);
            List<List<string>> columnsData = new List<List<string>>();
            for (int c = 0; c < columns;c++)
                columnsData.Add(new List<string>());
            List<double> colWidths = new List<double>(columns);
            // A table with a header but no rows still bakes, drawing only the title and header
            // bands.
            if (Header == null)
            {
                if (Rows.Count == 0)
                    return new List<Guid>();
            }
            else
            {
                for (int i = 0; i < Header.RowData.Count; i++)
                    columnsData[i].Add(Header.RowData[i]);
            }
            foreach (TableRow row in Rows)
            {
                for (int i = 0; i < row.RowData.Count; i++)
                    columnsData[i].Add(row.RowData[i]);
            }
            // Each column width already includes 2 * ColumnBuffer, and the total adds another 2 *
            // ColumnBuffer on top. For example, two columns whose widest texts are 10 and 25, with
            // ColumnBuffer 2 and MaxWidth 20, give widths 14 and 24 and a total of 4 + 14 + 24 =
            // 42.
            double width = ColumnBuffer * 2;
            foreach (var tx in columnsData)
            {
                // Header cells are measured with the row style ds3, not the header style.
                double w = CalculateColumnWidth(tx, ds3);
                colWidths.Add(w);
                width += w;
            }

            // The outline is a closed rectangle hanging down from Location. It is as wide as the
            // table and as tall as the title style's text height plus one RowBuffer above and one
            // below.
            double height = ds1.TextHeight + RowBuffer * 2;

            List<Guid> guids = new List<Guid>();
            Plane pl = new Plane(new Point3d(Location.X, Location.Y, 0), Vector3d.XAxis, Vector3d.YAxis);
            List<Point3d> pts = new List<Point3d>() { pl.PointAt(0, 0), pl.PointAt(0, -height), pl.PointAt(width, -height), pl.PointAt(width, 0) };
            // Repeating the first point closes the polyline.
            pts.Add(pts[0]);
            Polyline outline = new Polyline(pts);
            guids.Add(doc.Objects.AddPolyline(outline));
            var loc = outline.CenterPoint();

            double ts = 0;
            // The title is centred on the table's middle, hangs RowBuffer below the top edge, and
            // wraps to the full table width rather than MaxWidth.
            if (!string.IsNullOrEmpty(Title))
            {
                TextEntity title = createTextWithWidth(Title, new Plane(pl.PointAt(width / 2, -RowBuffer), Vector3d.XAxis, Vector3d.YAxis), ds1, width);
                title.TextHorizontalAlignment = TextHorizontalAlignment.Center;
                title.TextVerticalAlignment = TextVerticalAlignment.Top;
                ts = Math.Max(ts, textHeight(title));
                guids.Add(doc.Objects.Add(title));
            }
            // y tracks the current band's lower edge as a negative offset from the top. After a
            // 3.5-tall title with RowBuffer 2, the first line sits at -3.5 - 4 = -7.5; with no
            // title it sits at -4.
            double y = -ts - 2 * RowBuffer;
            ts = 0;
            guids.Add(doc.Objects.AddLine(pl.PointAt(0, y), pl.PointAt(width, y)));
            // Each header cell hangs RowBuffer below the line just drawn and is left- and
            // top-aligned at its column's start. Empty cells draw nothing but still advance x, so
            // later cells stay in their own columns.
            if (Header != null)
            {
                double x = ColumnBuffer;
                for (int i=0;i< Header.RowData.Count; i++)
                {
                    string s = Header.RowData[i];
                    if(!string.IsNullOrEmpty(s))
                    {
                        TextEntity te = createText(s, new Plane(pl.PointAt(x, y - RowBuffer), Vector3d.XAxis, Vector3d.YAxis), ds2);
                        te.TextHorizontalAlignment = TextHorizontalAlignment.Left;
                        te.TextVerticalAlignment = TextVerticalAlignment.Top;
                        guids.Add(doc.Objects.Add(te));
                        ts = Math.Max(ts, textHeight(te));
                    }
                    // The step is the column width alone, since each width already includes
                    // 2 * ColumnBuffer.
                    x += colWidths[i];
                }
            }
            // The header band is as tall as its tallest cell plus two RowBuffers. With no header,
            // ts is 0, so a band of 2 * RowBuffer and a second line are still drawn.
            y += -ts - 2 * RowBuffer;
            ts = 0;
            guids.Add(doc.Objects.AddLine(pl.PointAt(0, y), pl.PointAt(width, y)));
            // Each row restarts at the left edge and resets ts, so its band height depends only on
            // its own tallest cell. A row with fewer cells than the column count simply stops
            // early.
            foreach (TableRow tr in Rows)
            {
                double x = ColumnBuffer;
                ts = 0;
                for (int i=0;i<tr.RowData.Count;i++)
                {
                    string s = tr.RowData[i];
                    if (!string.IsNullOrEmpty(s))
                    {
                        TextEntity te = createText(s, new Plane(pl.PointAt(x, y - RowBuffer), Vector3d.XAxis, Vector3d.YAxis), ds3);
                        te.TextHorizontalAlignment = TextHorizontalAlignment.Left;
                        te.TextVerticalAlignment = TextVerticalAlignment.Top;
                        ts = Math.Max(ts, textHeight(te));
                        guids.Add(doc.Objects.Add(te));
                    }
                    x += colWidths[i];
                }
                y += -ts - 2 * RowBuffer;
                guids.Add(doc.Objects.AddLine(pl.PointAt(0, y), pl.PointAt(width, y)));
            }
            // Grouping makes the whole table select and move as one unit in the document.
            doc.Groups.Add(guids);
            return guids;
        }
        /// <summary>
        /// Cell text wraps at MaxWidth.
        /// </summary>
        private TextEntity createText(string text, Plane pl, DimensionStyle ds)
        {
            return createTextWithWidth(text, pl, ds, MaxWidth);
        }
        /// <summary>
        /// Creates a wrapped text entity on the given plane with the given format width and no
        /// rotation; it is not added to the document here.
        /// </summary>
        private TextEntity createTextWithWidth(string text, Plane pl, DimensionStyle ds, double width)
        {
            return TextEntity.Create(text, pl, ds, true, width, 0);
        }
        /// <summary>
        /// Returns the height of the text's accurate bounding box after wrapping, which is used to
        /// size each band.
        /// </summary>
        public double textHeight(TextEntity text)
        {
            BoundingBox bb = text.GetBoundingBox(true);
            return bb.Max.Y - bb.Min.Y;
        }
        /// <summary>
        /// Wraps each string at MaxWidth on the world XY plane and keeps the widest. The result is
        /// that width capped at MaxWidth, plus a ColumnBuffer on each side. For example, widest
        /// text 12 with ColumnBuffer 2 gives 16, widest text 30 gives 24, and an empty list gives
        /// just 4.
        /// </summary>
        public double CalculateColumnWidth(List<string> inputText, DimensionStyle style)
        {
            double width = 0;
            Point3d point = new Point3d(0, 0, 0);
            Vector3d normal = new Vector3d(0, 0, 1);
            Plane pln = new Plane(point, normal);

            foreach (string txt in inputText)
            {
                TextEntity ent = createText(txt, Plane.WorldXY, style);
                // Wrapping is switched on and applied before measuring, so the bounding box
                // reflects the wrapped lines.
                ent.TextIsWrapped = true;
                ent.FormatWidth = MaxWidth;
                ent.WrapText();

                BoundingBox bb = ent.GetBoundingBox(true);
                double w = bb.Max.X - bb.Min.X;

                if (w > width)
                    width = w;
            }
            return Math.Min(MaxWidth, width) + 2 * ColumnBuffer;
        }
        /// <summary>
        /// Measures height the way CalculateColumnWidth measures width: it returns the tallest
        /// wrapped string plus one RowBuffer above and one below, or 2 * RowBuffer for an empty
        /// list. BakeGeometry does not call it and measures band heights through textHeight
        /// instead.
        /// </summary>
        public double CalculateRowHeight(List<string> inputText, DimensionStyle style)
        {
            double height = 0;
            Point3d point = new Point3d(0, 0, 0);
            Vector3d normal = new Vector3d(0, 0, 1);
            Plane pln = new Plane(point, normal);

            foreach (string txt in inputText)
            {
                TextEntity ent = createText(txt, Plane.WorldXY, style);
                ent.TextIsWrapped = true;
                ent.FormatWidth = MaxWidth;
                ent.WrapText();

                // Unlike the other measurements, this one uses the non-accurate bounding box; the
                // box's Y length is that box's Y extent.
                BoundingBox bb = ent.GetBoundingBox(false);
                Box box = new Box(bb);
                double h = box.Y.Length;

                if (h > height)
                    height = h;
            }
            return height + 2 * RowBuffer;
        }

        /// <summary>
        /// Produces "Table", the title, then the header and each row, each followed by a semicolon.
        /// </summary>
        public override string ToString()
        {
            string r = "Table " + Title + " ";
            if (Header != null)
                r += Header.ToString() + ";";
            foreach (TableRow row in Rows)
                r += row.ToString() + ";";

            return r;
        }
    }
    /// <summary>
    /// Holds the same data as a row; the separate type lets header inputs be told apart from row
    /// inputs.
    /// </summary>
    public class TableHeader : TableRow
    {
        public TableHeader(IEnumerable<string> headerNames) : base(headerNames) { }
    }
    /// <summary>
    /// Holds one table line as cell strings in column order; null or empty strings leave their cell
    /// blank when baked.
    /// </summary>
    public class TableRow
    {
        public List<string> RowData = new List<string>();
        public TableRow(IEnumerable<string> rowData) { RowData.AddRange(rowData); }
        public override string ToString()
        {
            // Joins cells with spaces, showing each "{" as "(".
            return string.Join(" ", RowData.Select(x => x.Replace("{", "(")));
        }
    }
    /// <summary>
    /// Wraps a TableRow for Grasshopper. CastFrom refuses every source, so only values already of
    /// this type pass through, and Read and Write store nothing, so the row is not kept in a saved
    /// definition.
    /// </summary>
    public class GH_TableRow : GH_Goo<TableRow>
    {
        public GH_TableRow() : base() { }
        internal GH_TableRow(GH_TableRow gh) : base(gh.Value) { }
        internal GH_TableRow(TableRow a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override IGH_Goo Duplicate() { return new GH_TableRow(this); }
        public override bool IsValid => true;
        public override string TypeDescription => "Table Row";
        public override string TypeName => "Table Row";
        public override bool Read(GH_IReader reader) { return true; }
        public override bool Write(GH_IWriter writer) { return true; }
        public override string ToString() { return Value.ToString(); }
    }
    /// <summary>
    /// Wraps a TableHeader for Grasshopper, with the same casting and persistence behaviour as
    /// GH_TableRow.
    /// </summary>
    public class GH_TableHeader : GH_Goo<TableHeader>
    {
        public GH_TableHeader() : base() { }
        internal GH_TableHeader(GH_TableHeader gh) : base(gh.Value) { }
        internal GH_TableHeader(TableHeader a) : base(a) { }
        public override bool CastFrom(object source) { return false; }
        public override IGH_Goo Duplicate() { return new GH_TableHeader(this); }
        public override bool IsValid => true;
        public override string TypeDescription => "Table Header";
        public override string TypeName => "Table Header";
        public override bool Read(GH_IReader reader) { return true; }
        public override bool Write(GH_IWriter writer) { return true; }
        public override string ToString() { return Value.ToString(); }
    }
    /// <summary>
    /// Gathers location, title, header, rows, styles, buffers and maximum width into a Table and
    /// outputs it as a sheet object.
    /// </summary>
    public class ggCreateTable : GH_Component
    {
        public ggCreateTable() : base(CategoryName.Prefix() + "Create Table", "Table", "Creates table", CategoryName.Name(), SubCategoryName.Cat5() + SubCategoryName.Sheet()) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int iPoint = pManager.AddPointParameter("Location", "Location", "Location of table", GH_ParamAccess.item);
            int iTitle = pManager.AddTextParameter("Title", "Title", "Title of table", GH_ParamAccess.item);
            int iHeader = pManager.AddGenericParameter("Header", "Hdr", "Header of table", GH_ParamAccess.item);
            pManager.AddGenericParameter("Rows", "Rows", "Rows of table", GH_ParamAccess.list);
            pManager.AddGenericParameter("Title Style", "TStyle", "Text Style for Title", GH_ParamAccess.item);
            pManager.AddGenericParameter("Header Style", "HStyle", "Text Style for Header", GH_ParamAccess.item);
            pManager.AddGenericParameter("Row Style", "RStyle", "Text Style for Rows", GH_ParamAccess.item);
            pManager.AddNumberParameter("Column Buffer", "ColBuf", "Space between side of table and column text", GH_ParamAccess.item, 2);
            pManager.AddNumberParameter("Row Buffer", "RowBuf", "Space between top and bottom of table and row text", GH_ParamAccess.item, 2);
            pManager.AddNumberParameter("Column Max", "ColMax", "Maximum width of text in each column", GH_ParamAccess.item, 20);
            // The header and the three style inputs are optional. Location, title and rows must
            // all be read, or nothing is output.
            pManager[iHeader].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Table", "T", "Table", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d o = Point3d.Origin;
            if (DA.GetData(0, ref o))
            {
                string title = "";
                if (DA.GetData(1, ref title))
                {
                    GH_TableHeader h = null;
                    // A missing header leaves h null, which gives a table without a header band.
                    DA.GetData(2, ref h);
                    List<GH_TableRow> rows = new List<GH_TableRow>();
                    if (DA.GetDataList(3, rows))
                    {
                        // The location's Z is dropped because the table is placed by a Point2d.
                        Table table = new Table(new Point2d(o.X, o.Y), h == null ? null : h.Value, rows.Select(x => x.Value)) { Title = title };
                        // The single ds variable is reused for all three styles, but each style is
                        // assigned only when its own read succeeds.
                        GH_DimensionStyle ds = null;
                        if (DA.GetData(4, ref ds))
                            table.DimensionStyleTitle = ds.Value;
                        if (DA.GetData(5, ref ds))
                            table.DimensionStyleHeader = ds.Value;
                        if (DA.GetData(6, ref ds))
                            table.DimensionStyleRow = ds.Value;

                        // The buffer inputs register a default of 2. dub is reset to 20 before the
                        // width read, so a failed read still yields 20. A failed RowBuffer read
                        // would leave the column buffer value in dub.
                        double dub = 0;
                        DA.GetData(7, ref dub);
                        table.ColumnBuffer = dub;
                        DA.GetData(8, ref dub);
                        table.RowBuffer = dub;
                        dub = 20;
                        DA.GetData(9, ref dub);
                        table.MaxWidth = dub;

                        DA.SetData(0, new GH_SheetObject(table));
                    }
                }
            }
        }
        public override Guid ComponentGuid => new Guid("365b5c4c-a248-4498-a9b9-241972164880");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
    }
    /// <summary>
    /// Turns a list of texts into a TableHeader. It removes newline and carriage-return characters,
    /// so a cell breaks only where the table wraps it at MaxWidth.
    /// </summary>
    public class ggCreateTableHeader : GH_Component
    {
        public ggCreateTableHeader() : base(CategoryName.Prefix() + "Create Table Header", "Header", "Create Table Header", CategoryName.Name(), SubCategoryName.Cat5() + SubCategoryName.Sheet()) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Header Names", "Names", "Names of the header headings", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Table Header", "THdr", "Table Header", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<string> rowData = new List<string>();
            if (DA.GetDataList(0, rowData))
                DA.SetData(0, new GH_TableHeader(new TableHeader(rowData.Select(x => x.Replace("\n", "").Replace("\r", "")))));
        }
        public override Guid ComponentGuid => new Guid("cc0bb1d8-3769-4e72-9520-6a34a3f6109a");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
    }
    /// <summary>
    /// Builds a TableRow the same way ggCreateTableHeader builds a header, with the same line-break
    /// removal.
    /// </summary>
    public class ggCreateTableRow : GH_Component
    {
        public ggCreateTableRow() : base(CategoryName.Prefix() + "Create Table Row", "Row", "Create Table Row", CategoryName.Name(), SubCategoryName.Cat5() + SubCategoryName.Sheet()) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Row Values", "Values", "Values of individual cells in the row", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Table Row", "TR", "Table Row", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<string> rowData = new List<string>();
            if (DA.GetDataList(0, rowData))
                DA.SetData(0, new GH_TableRow(new TableRow(rowData.Select(x => x.Replace("\n", "").Replace("\r", "")))));
        }
        public override Guid ComponentGuid => new Guid("2dc43fc3-f205-4d49-84d9-2a447a476e49");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgh;
    }
}
