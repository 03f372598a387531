/*
 * Holds the entities of a CIS/2 STEP file in a DatabaseSTEP keyed by step id, and converts them to
 * an IFC building. LoadFile reads .step or .stp lines. parseEntities strips comments, joins
 * entities split across lines, sends FILE_ header lines to decodeHeader and the rest to
 * ParseEntity, then runs Initialize on every stored entity. ConvertToIfc turns each product into a
 * building element proxy carrying its converted geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
    public class DatabaseCIS2 : DatabaseSTEP<BaseClassCIS2>
    {
        internal Guid InstanceId = Guid.NewGuid();
        double mTolerance = 0.0001, mScaleSI = 1.0;
        internal int toleranceDigits = 5;
        public DatabaseCIS2() : base() { }



        /// <summary>
        /// Storing an entity through the indexer also points its database field back at this
        /// database; a null value is stored without that step.
        /// </summary>
        public override BaseClassCIS2 this[int index] { set { base[index] = value; if (value != null) value.database = this; } }
        public double Tolerance
        {
            get { return mTolerance; }
            set
            {
                if (!double.IsNaN(value))
                {
                    mTolerance = value;
                    // Keeps enough decimal places for the tolerance and never fewer than 2. For
                    // 0.001, log10 is -3, minus 1 gives -4, and negating gives 4 digits, while 1.0
                    // gives 1 and is raised to 2. A NaN value is ignored and the previous
                    // tolerance stays.
                    toleranceDigits = Math.Max(2, -1 * (int)(Math.Log10(value) - 1));
                }
            }
        }
        public double ScaleSI
        {
            get { return mScaleSI; }
            set { mScaleSI = value; }
        }
        #region Read ASCII File
        internal void LoadFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;
            string path = System.IO.Path.GetDirectoryName(filename);
            FolderPath = path;
            // Other extensions are skipped, leaving the database empty apart from FolderPath.
            if (filename.ToLower().EndsWith(".step") || filename.ToLower().EndsWith(".stp"))
                parseEntities(System.IO.File.ReadAllLines(filename));
        }
        void parseEntities(IEnumerable<string> lines)
        {
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Numbers are parsed under en-US so decimal points read the same whatever the user's
            // culture; the previous culture is restored after all entities are parsed.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            HashSet<string> keywords = new HashSet<string>() { "FILE_DESCRIPTION", "FILE_NAME", "FILE_SCHEMA", "ENDSEC", "DATA" };
            List<string> entryStrings = new List<string>();
            int cnt = lines.Count();
            for (int icnt = 0; icnt < cnt; icnt++)
            {
                int max = cnt;
                string line = lines.ElementAt(icnt);
                if (!string.IsNullOrEmpty(line))
                {
                    // Short bare section keywords such as DATA or ENDSEC carry no entity and are
                    // skipped, with the comparison ignoring case.
                    if (line.Length < 20 && keywords.Contains(line.ToUpper()))
                        continue;
                    if (!line.EndsWith(";"))
                    {
                        int io = line.IndexOf("/*");
                        if (io >= 0)
                        {
                            string prefix = "";
                            string current = line;
                            if (io > 0)
                                prefix = line.Substring(0, io);
                            int ic = current.IndexOf("*/");
                            while (ic < 0)
                            {
                                if ((icnt + 1) >= max)
                                    break;
                                current = lines.ElementAt(++icnt);
                                if (!string.IsNullOrEmpty(current))
                                    ic = current.IndexOf("*/");
                            }
                            line = prefix;
                            if (line != null && ic + 2 < current.Length)
                                line += current.Substring(ic + 2);
                        }
                        line = line.Trim();
                        if (string.IsNullOrEmpty(line))
                            continue;

                        // A line still not ending in ';' is taken as an entity continued on later
                        // lines. Those lines are appended, with their own comments removed, until
                        // the joined text ends in ';' or the input runs out. A line ending in a
                        // quote is left as it is.
                        if (!line.EndsWith("'"))
                        {
                            while ((icnt + 1) < max)
                            {
                                string l = lines.ElementAt(++icnt);
                                if (!string.IsNullOrEmpty(l))
                                {
                                    io = l.IndexOf("/*");
                                    if (io >= 0)
                                    {
                                        string prefix = "";
                                        string current = l;
                                        if (io > 0)
                                            prefix = current.Substring(0, io);
                                        int ic = current.IndexOf("*/");
                                        while (ic < 0)
                                        {
                                            if ((icnt + 1) >= max)
                                                break;
                                            current = lines.ElementAt(++icnt);
                                            while (string.IsNullOrEmpty(current))
                                            {
                                                if ((icnt + 1) >= max)
                                                    break;
                                                current = lines.ElementAt(++icnt);
                                            }
                                            ic = current.IndexOf("*/");
                                        }
                                        l = prefix;
                                        if (!string.IsNullOrEmpty(current) && ic + 2 < current.Length)
                                            l += current.Substring(ic + 2);

                                    }
                                    line += l;
                                    line = line.Trim();
                                }
                                if (line.EndsWith(";"))
                                    break;
                            }
                        }
                    }
                    // Lines starting with F (FILE_DESCRIPTION, FILE_NAME, FILE_SCHEMA) are header
                    // data, and lines starting with E, such as ENDSEC, are dropped.
                    char c = char.ToUpper(line[0]);
                    if (c == 'F')
                        decodeHeader(line);
                    else if (c != 'E')
                        entryStrings.Add(line);
                }
            }
            foreach (string s in entryStrings)
            {
                // Each entity is parsed in its own try, so one malformed line is reported and
                // skipped without stopping the rest.
                try
                {
                    BaseClassCIS2 bc = ParseEntity(s);
                    if (bc != null)
                        this[bc.StepId] = bc;
                }
                catch (Exception e) { ggBasic.printMessage("Failed: " + s + "\n" + e.Message); }
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            // postParse runs only after every entity is stored, so Initialize can reach entities
            // that appear later in the file; exceptions from Initialize are swallowed.
            postParse();
            resolveColours();
        }
        void postParse()
        {
            foreach (BaseClassCIS2 bc in this)
            {
                try
                {
                    bc.Initialize();
                }
                catch (Exception)
                {
                }
            }
        }
        void resolveColours()
        {
        }
        #endregion
        internal BaseClassCIS2 ParseEntity(string s)
        {
            // Entities that ParserCIS2 recognises are returned here.
            BaseClassCIS2 bc = ParserCIS2.ParseLine(s);
            if (bc != null)
                return bc;
            if (s.StartsWith("ENDSEC"))
                return null;
            int number = 0;
            string name = "", inputString = "";
            ParserSTEP.splitLine(s, out number, out name, out inputString);
            if (string.IsNullOrEmpty(name))
                return null;
            return null;
        }
        internal Ifc.IfcBuilding ConvertToIfc()
        {
            // Lengths are in millimetres, and every product hangs from one building named
            // DefaultBuilding.
            DatabaseIfc db = new DatabaseIfc(ReleaseVersion.IFC4A2);
            IfcBuilding bldg = new IfcBuilding(db, "DefaultBuilding");
            IfcProject project = new IfcProject(bldg, "DefaultSite", IfcUnitAssignment.Length.Millimetre);


            // Passed to every product's conversion, so it carries state from one product to the
            // next.
            Dictionary<int, int> repMapTransforms = new Dictionary<int, int>();
            foreach (product p in this.OfType<product>())
            {
                IfcAxis2Placement loc = null;
                List<IfcAdvancedBrep> ifcBreps = new List<IfcAdvancedBrep>();
                List<IfcGeometricRepresentationItem> igris = p.ConvertRepresentationItems(db, ref loc, ifcBreps, repMapTransforms);
                IfcProductDefinitionShape pds = null;
                // A product whose items convert to nothing gets a proxy with no shape.
                if (igris != null && igris.Count > 0)
                    pds = new IfcProductDefinitionShape(
                        new IfcShapeRepresentation(db.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model), igris));
                // Placed relative to the building, at loc if the conversion set one, otherwise at
                // the factory's XY-plane placement.
                IfcLocalPlacement lp = new IfcLocalPlacement(bldg.ObjectPlacement, loc == null ? db.Factory.XYPlanePlacement : loc);
                new IfcBuildingElementProxy(bldg, lp, pds);
            }
            return bldg;
        }
    }
}
