/*
 * Places a restrained support at a point in the IFC structural analysis model. The point and six
 * stiffness flags are read, and a matching boundary node condition is found or created through the
 * database factory. The project's structural analysis model is found or created from the root
 * element, and a point connection carrying that condition is created in it. Warnings gathered
 * during creation are passed to setData, and the connection is emitted wrapped as
 * GH_IFCStructuralPointConnection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRestraint : ggGHComp
    {
        public ggCreateRestraint() : base(SubCategoryRevitAnalytical, "ICreateRestraint", "ICRest", SubCategoryRevitLabel, @"
IfcBoundaryNodeCondition provides the attribute set for boundary nodes and edges to specify degree of freedom releases on nodes 
or edges of structural members, or of structural point connections.
Care should be taking within Revit to ensure that the underlying IFC is valid
Revit has bugs (as known in summer 2023) in the IFC implementation which will lead to erroneous models in limited circumstances

<p><sub>solreVia.gh</sub></p>")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The point is the only input without a default; without it SolveInstance produces
            // nothing.
            pManager.AddPointParameter("Point", "P", "Point", GH_ParamAccess.item);
            pManager.AddBooleanParameter("TranslationalStiffnessX", "X", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessY", "Y", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("TranslationalStiffnessZ", "Z", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessX", "RX", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessY", "RY", "", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RotationalStiffnessZ", "RZ", "", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Translation", "R", "", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                Point3d p = Point3d.Unset;
                // When no point arrives, the output stays unset and no condition or model is
                // touched.
                if (DA.GetData(0, ref p))
                {
                    bool x = false, y = false, z = false, rx = false, ry = false, rz = false;
                    DA.GetData(1, ref x); DA.GetData(2, ref y); DA.GetData(3, ref z);
                    DA.GetData(4, ref rx); DA.GetData(5, ref ry); DA.GetData(6, ref rz);
                    // The other two condition components construct a new condition on every run.
                    // This one asks the factory to find an existing condition with the same flags
                    // or create one, so restraints with equal flags can share a single condition.
                    IfcBoundaryNodeCondition bc = belvaFenPriority.Instance.Database.Factory.FindOrCreateBoundaryNodeCondition(true, x, y, z, rx, ry, rz);
                    // The analysis model is looked up or created on each solve, so repeated runs
                    // add connections to the same model rather than to new ones.
                    IfcStructuralAnalysisModel sm = belvaFenPriority.Instance.Database.Project.RootElement().CreateOrFindStructAnalysisModel();
                    List<int> warnings = new List<int>();
                    // The connection takes its tolerance from the condition's database rather than
                    // from a component input. The warnings list is filled during
                    // CreatePointConnection and then handed to setData.
                    GH_IFCStructuralPointConnection gh =  new GH_IFCStructuralPointConnection(sm.CreatePointConnection(p, bc, bc.Database.Tolerance, 0, null, warnings));
                    setData(belvaFenPriority.Instance.Database, warnings);
                    DA.SetData(0, gh);
                }
            }
            catch(Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Problem creating IfcBoundaryNodeCondition \n" + e.Message + "\n" + e.StackTrace); }
        }
         public override Guid ComponentGuid { get { return new Guid("2A31C1D4-28F2-440A-A2F7-9E1606C24907"); } }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.BoundaryNodeCondition;
            }
        }
    }
}
