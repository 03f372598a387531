/*
 * Builds IFC columns in two Grasshopper components that follow one path. Each reads the host
 * product, column type and axis line, and rejects a line whose length, scaled by the shared
 * database's ScaleSI, is below 0.001. It then constructs an IfcColumn with the optional reference
 * direction, cardinal point and cut planes. The visible component assigns a new GUID and applies
 * Name and Description from separate text inputs after construction. The hidden one takes
 * GlobalId, Name, Description, Tag and ObjectType from a single element-parameters input. Both
 * pass an index list to the constructor, hand it to setData, and output the wrapped column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCColumnStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCColumnStandardCase() : base("Create IFC Column StandardCase", "IfcColumnStdCase", "IFC Column Standard Case", careGGHL, careIFCProduct + GetIfcVersion(2, 3, 1, 0)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host product containing the column", GH_ParamAccess.item);
            pManager.AddGenericParameter("ColumnType", "CT", "Associated ColumnType.  Connect any object of class GH_IFCColumnType", GH_ParamAccess.item);
            pManager.AddLineParameter("Line", "L", "Line for Column axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference", "R", "Reference direction", GH_ParamAccess.item);
            string[] options = Enum.GetNames(typeof(IfcCardinalPointReference));
            // The default argument MID gives this input a value when it is unconnected, so it is
            // not marked optional. The option names are listed in the description and also
            // attached as named values to the parameter just added, which is the last one.
            pManager.AddIntegerParameter("Reference Point", "RP", "Reference point when connecting closed profiles.  Options are: " + ggGHBasic.ListPaths(options), GH_ParamAccess.item, (int)IfcCardinalPointReference.MID);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Param_Integer, options);
            pManager.AddPlaneParameter("CutPlanes", "CP", "Not yet supported", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "Na", "Optional name, if unconnected will attempt to get from ObjectPlacement.  If text parameter empty will default to component Nickname!", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "De", "Optional description, if unconnected will attempt to get from ObjectPlacement", GH_ParamAccess.item);
            // Reference, CutPlanes, Name and Description may stay empty. Host, ColumnType and Line
            // are required, and SolveInstance returns without output when any of them is missing.
            pManager[3].Optional = pManager[5].Optional = pManager[6].Optional =pManager[7].Optional= true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Column", "C", "IfcColumn", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_DataAccess DA2 = DA;
            base.SolveInstance(DA2);
            GH_IFCProduct product = null;
            if (!DA2.GetData(0, ref product))
                return;
            GH_IFCColumnType gt = null;
            if (!DA2.GetData(1, ref gt))
                return;
            GH_Line gc = null;
            if (!DA2.GetData(2, ref gc))
                return;
            Line r = gc.Value;
            // Length is compared after scaling by ScaleSI of the singleton's database. For
            // example, with ScaleSI 0.001 a line of 0.5 gives 0.0005 and is skipped with a remark,
            // while a line of 2 gives 0.002 and goes on.
            if (r.Length * belvaFenPriority.Instance.Database.ScaleSI < 0.001)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Zero length line. Column not created");
                return;
            }
            // This remains Vector3d.Unset when input 3 is unconnected, because GetData leaves the
            // target unchanged on failure.
            Vector3d reference = Vector3d.Unset;
            DA2.GetData(3, ref reference);
            IfcCardinalPointReference refPt = IfcCardinalPointReference.MID;
            int refPointArgument = 0;
            // An integer with no named member is kept as a raw enum value, because the cast does
            // not check range.
            if (DA2.GetData(4, ref refPointArgument))
            {
                try { refPt = (IfcCardinalPointReference)refPointArgument; } catch (Exception) { }
            }

            List<int> indexList = new List<int>();
            // Planes are read directly into the list, which stays empty when nothing is connected.
            List<Plane> planes = new List<Plane>(); DA2.GetDataList(5, planes);
            // Every column from this component gets a new GUID from getGuid rather than an
            // identifier supplied by the user.
            IfcColumn column = new IfcColumn((IfcProduct)product.Value, (IfcColumnType)gt.Value, r, reference, refPt, planes, indexList) { Guid = getGuid("") };
            if (column == null)
                return;
            string name = "", description = "";
            // Name and Description are overwritten only when their inputs hold data; otherwise
            // whatever the constructor set is kept.
            if (DA2.GetData(6, ref name))
                column.Name = name;
            if (DA2.GetData(7, ref description))
                column.Description = description;

            GH_IFCColumn gcolumn = new GH_IFCColumn(column);
            // The index list given to the constructor goes to setData with the singleton's
            // database before the column is output.
            setData(belvaFenPriority.Instance.Database, indexList);
            DA2.SetData(0, gcolumn);
        }

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{D3624F6B-F5C0-45DD-8666-59F3FE960E84}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ifc_column; } }
    }
    /// <summary>
    /// This hidden variant reads its identity attributes from one element-parameters input instead
    /// of separate text inputs. Every input after Host sits one index later than in the component
    /// above.
    /// </summary>
    public class ggCreateIFCColumnStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCColumnStandardCase_OBSOLETE() : base("Create IFC Column StandardCase[OBSOLETE]", "IfcColumnStdCase", "IFC Column Standard Case", careGGHL, careIFCProduct + GetIfcVersion(3, 0, 36, 36)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host product containing the column", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Object common parameters.  Connect any object of class GH_IFCElementParams", GH_ParamAccess.item);
            pManager.AddGenericParameter("ColumnType", "CT", "Associated ColumnType.  Connect any object of class GH_IFCColumnType", GH_ParamAccess.item);
            pManager.AddLineParameter("Line", "L", "Line for Column axis", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference", "R", "Reference direction", GH_ParamAccess.item);
            ParamIfcCardinalPointReference referencePoint = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(referencePoint, Enum.GetNames(typeof(IfcCardinalPointReference)));
            referencePoint.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(referencePoint, "Reference Point", "RP", "Reference point, used to define reference from 9 points, see prireVik.CardinalPointReference", GH_ParamAccess.item);
            pManager.AddPlaneParameter("CutPlanes", "CP", "For BeamType equalling PROFILED_YES provide list of profile", GH_ParamAccess.list);
            // Parameters (1), Reference (4) and CutPlanes (6) may stay empty, and Reference Point
            // (5) falls back to its persisted MID.
            pManager[1].Optional = pManager[4].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Column", "C", "IfcColumn", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_DataAccess DA2 = DA;
            base.SolveInstance(DA2);
            GH_IFCProduct product = null;
            if (!DA2.GetData(0, ref product))
                return;

            GH_IFCElemParams param = new GH_IFCElemParams();
            // When no parameter object arrives or its GlobalId is empty, getGuid supplies a GUID
            // that is stored on the parameter object, whose GlobalId is later copied onto the
            // column.
            if (!DA2.GetData(1, ref param) || string.IsNullOrEmpty(param.Value.GlobalId))
                param.Value.Guid = getGuid("");

            GH_IFCColumnType gt = null;
            if (!DA2.GetData(2, ref gt))
                return;

            GH_Line gc = null;
            if (!DA2.GetData(3, ref gc))
                return;
            Line r = gc.Value;
            // This is the same scaled-length guard as above. It runs before the column
            // constructor, so no column is built for a rejected line.
            if (r.Length * belvaFenPriority.Instance.Database.ScaleSI < 0.001)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Zero length line. Column not created");
                return;
            }

            Vector3d reference = Vector3d.Unset;
            DA2.GetData(4, ref reference);
            IfcCardinalPointReference refPt = IfcCardinalPointReference.MID;
            int refPointArgument = 0;
            if (DA2.GetData(5, ref refPointArgument))
            {
                try { refPt = (IfcCardinalPointReference)refPointArgument; } catch (Exception) { }
            }

            List<int> indexList = new List<int>();
            List<Plane> planes = new List<Plane>(); DA2.GetDataList(6, planes);
            // GlobalId, Name, Description, Tag and ObjectType are all copied from the parameter
            // object in the initializer, so there are no separate text inputs to apply afterwards.
            IfcColumn column = new IfcColumn((IfcProduct)product.Value, (IfcColumnType)gt.Value, r, reference, refPt, planes, indexList) { GlobalId = param.Value.GlobalId, Name = param.Value.Name, Description = param.Value.Description, Tag = param.Value.Tag, ObjectType = param.Value.ObjectType };
            if (column == null)
                return;

            GH_IFCColumn gcolumn = new GH_IFCColumn(column);
            setData(belvaFenPriority.Instance.Database, indexList);
            DA2.SetData(0, gcolumn);
        }

        /// <summary>
        /// This GUID is distinct from the visible component's, so both classes can be registered
        /// and loaded side by side.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{117B6551-61A7-4FAA-B3A3-2F0FDB94E403}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.ifc_column; } }
    }
}
