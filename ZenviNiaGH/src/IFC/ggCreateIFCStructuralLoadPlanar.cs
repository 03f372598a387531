/*
 * Grasshopper component that creates a planar force load in the shared IFC database and applies it
 * to structural surface members through a load case. SolveInstance reads the eight inputs by
 * index, scales the load vector by the chosen force unit, and builds an
 * IfcStructuralLoadPlanarForce. It then asks the load case to add the surface members, collecting
 * step ids along the way. The resulting planar actions go to the output, and the step ids go to
 * setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCStructuralLoadPlanar : ggGHComp
    {
        public ggCreateIFCStructuralLoadPlanar() : base("Create IfcStructuralLoadPlanarForce", 
            "IfcStructuralLoadPlanarForce", "Create an IfcStructuralLoadPlanarForce", belvaFenPriority.Category, belvaFenPriority.SubCategory)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        public override void ClearData()
        {
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The inputs are read by position 0 to 7 in SolveInstance, so inserting or reordering
            // parameters here shifts every GetData index.
            pManager.AddGenericParameter(Param_IFCLoadGroup.NAME, Param_IFCLoadGroup.NICKNAME, Param_IFCLoadGroup.DESCRIPTION, GH_ParamAccess.item); //0
            pManager.AddTextParameter(Param_IFCLabel.NAME, Param_IFCLabel.NICKNAME, Param_IFCLabel.DESCRIPTION, GH_ParamAccess.item, ""); //1
            pManager.AddTextParameter(Param_IFCDescription.NAME, Param_IFCDescription.NICKNAME, Param_IFCDescription.DESCRIPTION, GH_ParamAccess.item, ""); //2
            pManager.AddGeometryParameter("Surfaces", "S", "Surfaces to apply load to", GH_ParamAccess.list);
            pManager.AddVectorParameter("Load", "L", "Surface Load", GH_ParamAccess.item);
            // Global defaults to true and Projected to false. Both are handed unchanged to the
            // load case.
            pManager.AddBooleanParameter("Global", "G", "Is the Load defined in global terms", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Projected", "P", "Is the Load defined in terms of the projected area", GH_ParamAccess.item, false);
            // The Units input holds an integer index into the names of Units.Force, in enum order.
            // Its persistent default is 1.
            ParameterForceUnit fu = new ParameterForceUnit();
            fu.PersistentData.Append(new GH_Integer(1));
            ggGHBasic.AddNamedValues(fu, System.Enum.GetNames(typeof(Units.Force)));
            pManager.AddParameter(fu, "Units", "U", "Force unit", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // SolveInstance writes a list of planar actions to this output, wrapped as
            // GH_IFCProduct.
            pManager.AddGeometryParameter("StructuralLoad", "SL", "IfcStructuralLoad", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCStructuralLoadCase gh_lc = null;
            // The solve stops with no output when the load case, surface list, load vector or unit
            // index cannot be read. Label, description and the two flags fall back to their
            // defaults.
            if (!DA.GetData(0, ref gh_lc))
                return;
            string label = "", description = "";
            DA.GetData(1, ref label);
            DA.GetData(2, ref description);
            List<GH_IFCStructuralSurfaceMember> lstSurfaces = new List<GH_IFCStructuralSurfaceMember>();
            if (!DA.GetDataList(3, lstSurfaces))
                return;
            Vector3d v = new Vector3d();
            if (!DA.GetData(4, ref v))
                return;
            bool global = true, projected = false;
            DA.GetData(5, ref global);
            DA.GetData(6, ref projected);
            Units.Force fu = Units.Force.kN;
            int iFu = 0;
            if (!DA.GetData(7, ref iFu))
                return;
            try
            {
                // The integer from the Units input becomes the enum value directly. For example, 1
                // selects the second name listed by Units.Force.
                fu = (Units.Force)iFu;
            }
            catch (Exception) { }
            // The factor stays 1 for newtons. Other units take it from Units.getForceUnitFactor,
            // and the vector is divided by it. For a factor f, a load of (0,0,-5) becomes
            // (0,0,-5/f).
            double factor = 1;
            if (fu != Units.Force.N)
                factor = Units.getForceUnitFactor(fu);
            v /= factor;
            // Step ids of the new entities are collected here, starting with the load itself. The
            // same list then goes to AddStructuralSurfaceMembers and finally to setData.
            List<int> steps = new List<int>();
            // The `as` cast gives null if the wrapped entity is not an IfcStructuralLoadCase.
            IfcStructuralLoadCase slc = gh_lc.Value as IfcStructuralLoadCase;
            // The load is created in belvaFenPriority.Instance.Database, the same database that
            // setData receives below.
            IfcStructuralLoadPlanarForce load = new IfcStructuralLoadPlanarForce(belvaFenPriority.Instance.Database) { Name = label, PlanarForce = v };
            steps.Add(load.StepId);
            // Each input wrapper's Value is cast with `as`, so a value that is not a surface
            // member arrives as a null entry. The label names both the load and the actions.
            List<IfcStructuralPlanarAction> ids = slc.AddStructuralSurfaceMembers(label, lstSurfaces.ConvertAll(l => l.Value as IfcStructuralSurfaceMember), load, global, projected, steps);
            // The description is set on the returned actions after they are created. An empty
            // description leaves them untouched.
            if (!string.IsNullOrEmpty(description))
            {
                for (int i = 0; i < ids.Count; i++)
                    ids[i].Description = description;
            }
            DA.SetDataList(0, ids.ConvertAll(l => new GH_IFCProduct(l)));
            setData(belvaFenPriority.Instance.Database, steps);
        }

        public override Guid ComponentGuid { get { return new Guid("1c9ba8b5-51ce-41ad-a646-07ae28604bc0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.structuralloadplanar; } }
    }
}
