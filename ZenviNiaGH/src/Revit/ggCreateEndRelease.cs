/*
 * Builds an IFC boundary node condition from release flags rather than stiffness flags, so the
 * user states which forces and moments are freed at a member end. The six flags are read and each
 * is inverted. They are then passed to the same IfcBoundaryNodeCondition constructor that the
 * boundary node condition component uses. The result is wrapped as a GH_RvtEndReleaseCondition for
 * the start or end input of the analytical curve member component.
 */
using System;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using ZenviNia.GH;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateEndRelease : ggGHComp
    {
        public ggCreateEndRelease() : base(SubCategoryRevitAnalytical, "IEndRelease", "IER", SubCategoryRevitLabel, @"
IfcBoundaryNodeCondition provides the attribute set for boundary nodes and edges to specify degree of freedom releases on nodes 
or edges of structural members, or of structural point connections

<p><sub>solreVia.gh</sub></p>")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the boundary condition (descriptive) to facilitate re-use", GH_ParamAccess.item);
            // Optional; when unset the condition is created with an empty name.
            pManager[0].Optional = true;
            // Indices 1 to 3 are the force releases along X, Y, Z and 4 to 6 are the moment
            // releases. All default to false, meaning nothing is released.
            int index = pManager.AddBooleanParameter("ReleaseStartForceX", "SFX", "Release end force X", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ReleaseStartForceY", "SFY", "Release end force Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ReleaseStartForceZ", "SFZ", "Release end force Z", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ReleaseStartMomentX", "SMX", "Release end moment X", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ReleaseStartMomentY", "SMY", "Release end moment Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("ReleaseStartMomentZ", "SMZ", "Release end moment Z", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ReleaseCondition", "RC", "ReleaseCondition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                DA.GetData(0, ref name);
                {

                    bool x = false, y = false, z = false, rx = false, ry = false, rz = false;
                    DA.GetData(1, ref x); DA.GetData(2, ref y); DA.GetData(3, ref z);
                    DA.GetData(4, ref rx); DA.GetData(5, ref ry); DA.GetData(6, ref rz);
                    // Each release flag is negated into a stiffness flag. Releasing moment Y only
                    // (SMY true) gives stiff translations X, Y, Z and rotations X and Z, with
                    // rotation Y false. With every input left at false the condition is fully
                    // fixed.
                    IfcBoundaryNodeCondition bc = new IfcBoundaryNodeCondition(belvaFenPriority.Instance.Database, name, !x, !y, !z, !rx, !ry, !rz);
                    GH_RvtEndReleaseCondition gh = new GH_RvtEndReleaseCondition(bc);
                    // The condition goes to setData before the output is set, in the same order as
                    // in the boundary node condition component.
                    setData(bc);
                    DA.SetData(0, gh);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Problem creating IfcBoundaryNodeCondition \n" + e.Message + "\n" + e.StackTrace); }
        }
         public override Guid ComponentGuid { get { return new Guid("AD3301D9-9496-4729-8C6C-EADB7EFCBE68"); } }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.BoundaryNodeCondition;
            }
        }
    }
}
