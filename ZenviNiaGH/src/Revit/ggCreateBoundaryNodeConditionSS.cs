/*
 * Builds an IFC boundary node condition from an optional name and six degree-of-freedom flags, and
 * emits it as a single item. Each flag is read with a default of false and passed straight through
 * as a stiffness value. The result is wrapped in the same GH_RvtEndReleaseCondition type that the
 * end release component emits, so either one can feed the start or end input of the analytical
 * curve member component.
 */
using System;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.GH;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateBoundaryNodeConditionSS : ggGHComp
    {
        public ggCreateBoundaryNodeConditionSS() : base(SubCategoryIfc4Structural, "ICBNC", "ICBNC", " Structural_5", @"
IfcBoundaryNodeCondition provides the attribute set for boundary nodes and edges to specify degree of freedom releases on nodes 
or edges of structural members, or of structural point connections

<p><sub>solreVia4.gh</sub></p>")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the boundary condition (descriptive) to facilitate re-use", GH_ParamAccess.item);
            // Optional; an unset name leaves the condition with an empty name.
            pManager[0].Optional = true;
            // The order of registration fixes the indices read in SolveInstance: 1 to 3 are
            // translations X, Y, Z and 4 to 6 are rotations X, Y, Z. The default of false means an
            // unconnected flag adds no stiffness.
            int index = pManager.AddBooleanParameter("TranslationalStiffnessX", "X", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessY", "Y", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessZ", "Z", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessX", "RX", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessY", "RY", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessZ", "RZ", "", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BoundaryNodeCondition", "BNC", "BoundaryNodeCondition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                DA.GetData(0, ref name);
                {

                    // All six flags start at false, so a flag that is not read stays unstiffened.
                    bool x = false, y = false, z = false, rx = false, ry = false, rz = false;
                    DA.GetData(1, ref x); DA.GetData(2, ref y); DA.GetData(3, ref z);
                    DA.GetData(4, ref rx); DA.GetData(5, ref ry); DA.GetData(6, ref rz);
                    // The flags go to the constructor unchanged, whereas the end release component
                    // inverts them. For example, X true with the rest false gives a condition that
                    // is stiff only in translation X.
                    IfcBoundaryNodeCondition bc = new IfcBoundaryNodeCondition(belvaFenPriority.Instance.Database, name, x, y, z, rx, ry, rz);
                    GH_RvtEndReleaseCondition gh = new GH_RvtEndReleaseCondition(bc);
                    // The condition is handed to setData before its wrapper is placed on the
                    // output.
                    setData(bc);
                    DA.SetData(0, gh);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Problem creating IfcBoundaryNodeCondition \n" + e.Message + "\n" + e.StackTrace); }
        }
         public override Guid ComponentGuid { get { return new Guid("00C450FF-3B42-4A9D-8BE7-95DD9963EEC4"); } }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.BoundaryNodeCondition;
            }
        }
    }
}
