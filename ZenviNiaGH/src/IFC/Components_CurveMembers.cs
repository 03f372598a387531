/*
 * Grasshopper components that build IFC structural-analysis objects in the shared database held by
 * belvaFenPriority.Instance. One component turns six fixed flags and six stiffness numbers into an
 * IfcBoundaryNodeCondition. That result, or a GH_IFCCurveMembEndParams, can feed the Start and End
 * inputs of the parameters component. The parameters component gathers member type, end
 * attributes, vertex indices, tolerance, points and curves into a GH_IFCCurveMembParams. The
 * define component passes those parameters, with an element, to GenerateStructuralCurveMembers,
 * while the remaining component only reports that it is deprecated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component that creates one IfcBoundaryNodeCondition per solve. The database release
    /// decides how a fixed degree of freedom is written into each stiffness select.
    /// </summary>
    public class ggCreateIFCBoundaryNodeConditionStiffness : ggGHComp
    {
        public ggCreateIFCBoundaryNodeConditionStiffness() : base(valroLixVersion.sv + Versions.comp, "CreateBoundaryNodeStiffness", "Bndry Node", valroLixVersion.structuralCategory, valroLixVersion.descriptionPrefix + "Create IfcBoundaryNodeCondition based on linear and rotational stiffnesses.  For linear and angular stiffness input either an infinite value or boolean to indicate free or fixed") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Name at index 0 is the only optional input. The flags at 1–6 and the numbers at 7–12
            // all carry registered defaults, so the solve receives a value for them even when
            // nothing is wired in.
            int index = pManager.AddTextParameter("Name", "Name", "Name to assign to the IfcBoundaryNodeCondition", GH_ParamAccess.item);
            pManager[index].Optional = true;

            // Flags pair by position with the stiffness numbers registered below (UXFixed with UX,
            // RZFixed with RZ). When a flag is true, its matching number is ignored.
            pManager.AddBooleanParameter("UXFixed", "UX-S", "Translation in X direction is fixed, if true UX stiffness is infinite", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("UYFixed", "UY-S", "Translation in Y direction is fixed, if true UY stiffness is infinite", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("UZFixed", "UZ-S", "Translation in Z direction is fixed, if true UZ stiffness is infinite", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RXFixed", "RX-S", "Rotation about X direction is fixed, if true RX stiffness is infinite", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RYFixed", "RY-S", "Rotation about Y direction is fixed, if true RY stiffness is infinite", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RZFixed", "RZ-S", "Rotation about Z direction is fixed, if true RZ stiffness is infinite", GH_ParamAccess.item, false);

            pManager.AddNumberParameter("UX", "UX-S", "Linear stiffness in UX direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("UY", "UY-S", "Linear stiffness in UY direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("UZ", "UZ-S", "Linear stiffness in UZ direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("RX", "RX-S", "Rotational stiffness around X", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("RY", "RY-S", "Rotational stiffness around Y", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("RZ", "RZ-S", "Rotational stiffness around Z", GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Bndry Node", "Bndry Node", "IfcBoundaryNodeCondition for user in IfcStructuralCurveMember", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                string _name = "";
                // An unnamed condition gets the name "Boundary Node Spring".
                if (!DA.GetData(0, ref _name))
                    _name = "Boundary Node Spring";
                // Wrappers start as false and 0, so an input that yields nothing leaves a free,
                // zero-stiffness direction. The return values of the GetData calls below are not
                // checked.
                GH_Boolean xFixed = new GH_Boolean(), yFixed = new GH_Boolean(), zFixed = new GH_Boolean(), rxFixed = new GH_Boolean(), ryFixed = new GH_Boolean(), rzFixed = new GH_Boolean();
                GH_Number x = new GH_Number(0), y = new GH_Number(0), z = new GH_Number(0), rx = new GH_Number(0), ry = new GH_Number(0), rz = new GH_Number(0);
                DA.GetData(1, ref xFixed);
                DA.GetData(2, ref yFixed);
                DA.GetData(3, ref zFixed);
                DA.GetData(4, ref rxFixed);
                DA.GetData(5, ref ryFixed);
                DA.GetData(6, ref rzFixed);
                DA.GetData(7, ref x);
                DA.GetData(8, ref y);
                DA.GetData(9, ref z);
                DA.GetData(10, ref rx);
                DA.GetData(11, ref ry);
                DA.GetData(12, ref rz);

                IfcTranslationalStiffnessSelect xs, ys, zs;
                IfcRotationalStiffnessSelect rxs, rys, rzs;
                // For an IFC2x3 database a fixed direction is stored as a stiffness measure of -1.
                // For example, UXFixed true with UX 5000 stores -1, while UXFixed false with UX
                // 5000 stores 5000.
                if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3)
                {
                    xs = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(xFixed.Value ? -1 : x.Value));
                    ys = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(yFixed.Value ? -1 : y.Value));
                    zs = new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(zFixed.Value ? -1 : z.Value));
                    rxs = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(rxFixed.Value ? -1 : rx.Value));
                    rys = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(ryFixed.Value ? -1 : ry.Value));
                    rzs = new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(rzFixed.Value ? -1 : rz.Value));
                }
                else
                {
                    // For other releases a fixed direction uses the boolean form of the select
                    // (true), and no number is stored for it. A free direction stores its measure,
                    // so RZFixed false with RZ 0 stores a measure of 0.
                    xs = xFixed.Value ? new IfcTranslationalStiffnessSelect(true) : new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(x.Value));
                    ys = yFixed.Value ? new IfcTranslationalStiffnessSelect(true) : new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(y.Value));
                    zs = zFixed.Value ? new IfcTranslationalStiffnessSelect(true) : new IfcTranslationalStiffnessSelect(new IfcLinearStiffnessMeasure(z.Value));
                    rxs = rxFixed.Value ? new IfcRotationalStiffnessSelect(true) : new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(rx.Value));
                    rys = ryFixed.Value ? new IfcRotationalStiffnessSelect(true) : new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(ry.Value));
                    rzs = rzFixed.Value ? new IfcRotationalStiffnessSelect(true) : new IfcRotationalStiffnessSelect(new IfcRotationalStiffnessMeasure(rz.Value));
                }

                // The entity is created in the shared database, with selects passed in the order
                // X, Y, Z translation and then X, Y, Z rotation.
                IfcBoundaryNodeCondition e = new IfcBoundaryNodeCondition(belvaFenPriority.Instance.Database, _name, xs, ys, zs, rxs, rys, rzs);
                GH_IFCBoundaryNodeCondition ret = new GH_IFCBoundaryNodeCondition(e);

                // The new entity is handed to the base component through setData before the
                // wrapper is written to output 0.
                setData(e);
                DA.SetData(0, ret);
            }
            catch (Exception e)
            {
                // Any exception while reading inputs or building the entity ends up here as an
                // error with message and stack trace. In that case output 0 is left unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception reading inputs: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// detaches existing instances.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("ee49db19-ed16-4e27-89a7-2f403adb4cac"); } }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vea;
            }
        }
    }

    /// <summary>
    /// Hidden component that still registers seven inputs and one output, so older definitions can
    /// load, but it computes nothing.
    /// </summary>
    public class ggCreateCurveMemb : ggGHComp
    {
        public ggCreateCurveMemb() : base(valroLixVersion.sv + Versions.comp, "Curve Memb", "Curve Memb", valroLixVersion.structuralCategory, valroLixVersion.descriptionPrefix + "Create IfcStructuralCurveMemberVarying based on curve representation and IfcStructuralCurveMemberVaryingParams")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override void ClearData()
        {
            base.ClearData();
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Crv", "Crv", "Curve representation.  Polyline data is also accepted.  Curve or Polyline must be planar and any provided point list at vertex.", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Profile", "Profile", "Profile for representation", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Params", "Params", "Params for IfcStructuralCurveMemberVarying", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "Rotation", "Angle (in radians) to rotate the profile", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Placement", "Placement", "IfcAxis2Placement3D to locate local coordinate system.", GH_ParamAccess.item);
            // Only Params (index 2) and Placement (index 4) are made optional. The two inputs
            // added after this line stay required.
            pManager[2].Optional = pManager[4].Optional = true;
            pManager.AddGenericParameter("IfcCurveMemb", "IfcCurveMemb", "IfcStructuralCurveMemberVarying", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "Representation", "IfcStructuralCurveMemberVarying representation", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The solve posts an error and returns at once, and none of the inputs is read.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Deprecated - use Create Curve Member instead");
            return;
        }

        public override Guid ComponentGuid { get { return new Guid("59718349-3e2f-434c-9fb8-24bb64f8e871"); } }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdn;
            }
        }
    }
    /// <summary>
    /// Component that generates IfcStructuralCurveMember objects for an existing element from a set
    /// of curve-member parameters.
    /// </summary>
    public class ggDefineCurveMemb : ggGuidCompIFC
    {
        public ggDefineCurveMemb() : base(valroLixVersion.sv + Versions.comp, "Define Curve Memb", "Curve Memb", valroLixVersion.structuralCategory, valroLixVersion.descriptionPrefix + "Adjust existing IfcStructuralCurveMemberVarying geometry") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public override void ClearData()
        {
            base.ClearData();
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Crv", "Crv", "Curve representation.  Polyline data is also accepted.  Curve or Polyline must be planar and any provided point list at vertex.", GH_ParamAccess.item);
            pManager.AddGenericParameter("ref Params", "ref Params", "IfcStructuralCurveMemberVaryingParams to assign for representation in returned IfcStructuralCurveMemberVaryingParams", GH_ParamAccess.item);
            // The parameters input is optional; without it a default StructuralCurveMemberParams
            // is used.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "Representation", "Representation", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The first input is read as a wrapped IFC element. If nothing is read, the solve
            // returns with no output and without calling setData.
            GH_IFCElement owner = null;
            if (!DA.GetData(0, ref owner))
                return;

            StructuralCurveMemberParams parameters = new StructuralCurveMemberParams();
            GH_IFCCurveMembParams ghParams = null;
            if (DA.GetData(1, ref ghParams))
                parameters = ghParams.Value;

            List<int> ids = new List<int>();
            // The element is taken from the wrapper with an "as" cast before its database and
            // generation method are used.
            IfcElement element = owner.Value as IfcElement;
            // Member type, axis vertex indices and both extremity attributes are copied into the
            // options object. Tolerance, coordinates and curves are passed separately to the
            // generation call.
            IfcStructuralCurveMember.CurveMemberOptions options = new IfcStructuralCurveMember.CurveMemberOptions() { PredefinedType = parameters.PredefinedType, YAxisVertex = parameters.YAxisVertex, XAxisVertex1 = parameters.XAxisVertex1, XAxisVertex2 = parameters.XAxisVertex2, StartAttributes = parameters.StartAttributes, EndAttributes = parameters.EndAttributes };
            // The ids list is created empty for this call and is then passed, together with the
            // shared database, to setData.
            List<IfcStructuralCurveMember> members = element.GenerateStructuralCurveMembers(options, parameters.Tolerance, parameters.Coordinates, parameters.Curves, new IfcRepresentationItem.GeometryGenerateOptions(element.Database), null, ids);
            // Output is set only when at least one member comes back, with each member wrapped as
            // GH_IFCStructuralCurveMember.
            if (members != null && members.Count > 0)
                DA.SetDataList(0, members.ConvertAll(x => new GH_IFCStructuralCurveMember(x)));
            // setData runs even when no member was produced.
            setData(belvaFenPriority.Instance.Database, ids);
        }
        public override Guid ComponentGuid { get { return new Guid("9C6B0DE1-10BE-4EF7-9754-5236C542E1CE"); } }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdn;
            }
        }
    }

    /// <summary>
    /// Component that packs its inputs into one GH_IFCCurveMembParams value for the define
    /// component.
    /// </summary>
    public class ggCreateCurveMembParameters : ggGHComp
    {
        public ggCreateCurveMembParameters() : base(valroLixVersion.sv + Versions.comp, "Create Curve Memb Params", "Curve Params", valroLixVersion.structuralCategory, valroLixVersion.descriptionPrefix + "Create GH_IFCCurveMembParams") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public override void ClearData()
        {
            base.ClearData();
        }
        /// <summary>
        /// Local enum whose integer values are what the Type input carries. It is converted to
        /// IfcStructuralCurveMemberTypeEnum by member name, not by number.
        /// </summary>
        public enum StructuralCurveMemberTypeEnum { RIGID_JOINED_MEMBER = 0, PIN_JOINED_MEMBER = 1, CABLE = 2, TENSION_MEMBER = 3, COMPRESSION_MEMBER = 4, USERDEFINED = 5, NOTDEFINED = 6 };
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            ParamIfcStructuralCurveMemberTypeEnum p = new ParamIfcStructuralCurveMemberTypeEnum();
            string[] names = Enum.GetNames(typeof(StructuralCurveMemberTypeEnum));

            // The Type input defaults to NOTDEFINED (6). Enum.GetNames lists names in value order,
            // so the named values line up with 0–6.
            p.PersistentData.Append(new GH_Integer((int)StructuralCurveMemberTypeEnum.NOTDEFINED));
            int index = pManager.AddParameter(p, "Type", "Type", "Type of IfcStructuralCurveMemberVarying", GH_ParamAccess.item);
            ggGHBasic.AddNamedValues(p, names);

            index = pManager.AddGenericParameter("Start", "Start", "Start IfcStructuralCurveMemberVarying extremityi nformation", GH_ParamAccess.item);
            pManager.AddGenericParameter("End", "End", "End IfcStructuralCurveMemberVarying extremityi nformation", GH_ParamAccess.item);
            // The three vertex indices are 0-based positions in the coordinate list and each
            // defaults to 1.
            pManager.AddIntegerParameter("XAxisVertex1", "X0", "0-Based coordinate list index for the XAxisVertex", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("XAxisVertex2", "X1", "0-Based coordinate list index for the XAxisVertex", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("YAxisVertex", "Y", "0-Based coordinate list index for the YAxisVertex", GH_ParamAccess.item, 1);
            // The tolerance default is read from the active Rhino document when the input is
            // registered. With no document open, it falls back to ggGHComp.tol.
            pManager.AddNumberParameter("Tolerance", "Tolerance", "Coordinates are tested into the same location if the differene is less than this value.", GH_ParamAccess.item, RhinoDoc.ActiveDoc == null ? ggGHComp.tol : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);

            pManager.AddGeometryParameter("Points", "Coordinates", "Coordinates for the IfcCartesianPointList3D", GH_ParamAccess.list);
            // Start, End and Points (indices 1, 2 and 7) may be left empty.
            pManager[1].Optional = pManager[2].Optional = pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Params", "Params", "GH_IFCCurveMembParams", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int iType = 0;
            // memberType keeps its default value if the name lookup below fails.
            IfcStructuralCurveMemberTypeEnum memberType = default(IfcStructuralCurveMemberTypeEnum);
            StructuralCurveMemberTypeEnum iEnum = StructuralCurveMemberTypeEnum.NOTDEFINED;
            // Without a type the solve returns and produces no output.
            if (!DA.GetData(0, ref iType))
                return;
            try
            {
                // The integer is cast to the local enum, and its name is parsed into the IFC enum.
                // For example, 2 becomes CABLE, which selects the IFC member named CABLE.
                iEnum = (StructuralCurveMemberTypeEnum)iType;
                Enum.TryParse(iEnum.ToString(), out memberType);
            }
            catch (Exception e) { }

            IGH_Goo start = null;
            // Both ends start as fresh ExtremityAttributes, so an end that is not wired in, or not
            // valid, keeps these defaults.
            IfcStructuralCurveMember.ExtremityAttributes endAttribute1 = new IfcStructuralCurveMember.ExtremityAttributes(), endAttribute2 = new IfcStructuralCurveMember.ExtremityAttributes();
            if (DA.GetData(1, ref start))
            {
                // An end-params value replaces the whole attribute set. A boundary node condition
                // only sets BoundaryCondition on the default attributes.
                if (start is GH_IFCCurveMembEndParams ghea)
                    endAttribute1 = ghea.Value;
                else if (start is GH_IFCBoundaryNodeCondition ghbnd)
                    endAttribute1.BoundaryCondition = (IfcBoundaryNodeCondition)ghbnd.Value;
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input for start is not valid: ");
            }
            // The same variable is reused for the End input; this block runs only when index 2
            // actually supplies data.
            if (DA.GetData(2, ref start))
            {
                if (start is GH_IFCCurveMembEndParams ghea)
                    endAttribute2 = ghea.Value;
                else if (start is GH_IFCBoundaryNodeCondition ghbnd)
                    endAttribute2.BoundaryCondition = (IfcBoundaryNodeCondition)ghbnd.Value;
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input for end is not valid: ");
            }

            List<Point3d> coordinates = new List<Point3d>();
            List<Curve> curves = new List<Curve>();
            List<IGH_GeometricGoo> geoms = new List<Grasshopper.Kernel.Types.IGH_GeometricGoo>();
            // Each item in the Points list is sorted into either curves or coordinates.
            if (DA.GetDataList(7, geoms))
            {
                GH_Curve gcrv = null;
                GH_Point gp = null;
                for (int i = 0; i < geoms.Count; i++)
                {
                    IGH_GeometricGoo gc = geoms[i];
                    // Curve conversion is tried before point conversion, so any item that converts
                    // to a curve is treated as a curve.
                    if (GH_Convert.ToGHCurve(gc, GH_Conversion.Both, ref gcrv))
                    {
                        // The curve is duplicated so that the parameters hold their own geometry
                        // rather than the input's object.
                        Curve c = gcrv.Value.DuplicateCurve();
                        curves.Add(c);
                    }
                    else if (GH_Convert.ToGHPoint(gc, GH_Conversion.Both, ref gp))
                    {
                        coordinates.Add(gp.Value);
                    }
                    else
                    {
                        // An item that is neither a curve nor a point stops the whole solve with
                        // an error, and no parameters are output.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input in coordinates is not valid");
                        return;
                    }
                }
            }
            // The 0 tolerance only remains if GetData gets nothing, since the input registers the
            // document's tolerance as its default.
            GH_Number gnTol = new GH_Number(0);
            GH_Integer go0 = new GH_Integer(1), go1 = new GH_Integer(1), go2 = new GH_Integer(1);
            // X0 (index 3) is read into go2, X1 (index 4) into go0, and Y (index 5) into go1.
            DA.GetData(3, ref go2);
            DA.GetData(4, ref go0);
            DA.GetData(5, ref go1);
            DA.GetData(6, ref gnTol);
            // The vertex values are passed to the constructor in the order go0, go1, go2, followed
            // by tolerance, coordinates and curves.
            GH_IFCCurveMembParams ps = new GH_IFCCurveMembParams(new StructuralCurveMemberParams(memberType, endAttribute1, endAttribute2, go0.Value, go1.Value, go2.Value, gnTol.Value, coordinates, curves));
            DA.SetData(0, ps);

        }

        /// <summary>
        /// This GUID identifies the component in saved definitions and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("a6a90af1-4aef-4d02-8221-c1cfec9fde17"); } }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdn;
            }
        }
    }
}
