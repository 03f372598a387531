/*
 * Grasshopper components that build IFC geometry items in the shared database from
 * belvaFenPriority.Instance.Database. The faceted brep component takes a closed Brep or a closed
 * Mesh, plus optional void shells. It produces IfcFacetedBrepWithVoids when voids arrive and
 * IfcFacetedBrep otherwise, adding each entity to the inherited mGeneratedObjects list after
 * stamping it with the input's ReferenceID. The swept disk components hand a directrix curve,
 * radii and a start value to IfcSolidModel.makeFacetedSweptDiskSolid and then pass the collected
 * void indices to setData. Two hidden components repeat these paths with small differences in
 * input handling.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Turns one closed Brep or closed Mesh into a faceted IFC solid; the inputs are the geometry,
    /// optional void shells and an optional meshing tolerance.
    /// </summary>
    public class ggCreateIFCFacetedBrep : ggGHComp
    { 
        public ggCreateIFCFacetedBrep()
          : base(ggConstants.ComponentPrefix+"Rep/BReps/IfcFacetedBrep", "FacetedBRep", "Create IfcFacetedBrep: Closed Brep", ggConstants.Category, ggConstants.SubCategory+"/h/fb24b2f12")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Closed Brep", "C", "Closed Rhino.Geometry.Brep", GH_ParamAccess.item);
            pManager.AddGenericParameter("[Optional] Voids", "V", "[Optional] List of IfcClosedShell representing voids in the brep", GH_ParamAccess.list);
            // The default tolerance is 0.025 times SolviFen.GGRhino.mScaleToCAD; only the Brep
            // branch reads this input, and the Mesh branch ignores it.
            pManager.AddNumberParameter("[Optional] Tolerance", "T", "[Optional] Tolerance.  Default value is 1% [mm] of model tolerance", GH_ParamAccess.item, 0.025 * SolviFen.GGRhino.mScaleToCAD);
            // Marks inputs 1 and 2 optional, so only the geometry at index 0 must be connected
            // before SolveInstance does any work.
            for (int i = 1; i <= 2; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Ifc Solid", "S", "Ifc Solid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Read as generic geometric goo so one input can take either a Brep or a Mesh; any
            // other goo type matches neither branch and yields no output and no message.
            IGH_GeometricGoo geom = null;
            if (DA.GetData(0, ref geom))
            {
                ZenviNia.Ifc.DatabaseIfc m = belvaFenPriority.Instance.Database;
                GH_Brep bh = geom as GH_Brep;
                if (bh != null)
                {
                    // An open Brep stops here with a warning, before any meshing or IFC entity
                    // creation.
                    if (!bh.Value.IsSolid)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Rhino.Geometry.Brep closed specified");
                        return;
                    }
                    // Starts at 0, but input 2 carries a default value, so the read normally
                    // replaces it with either the connected value or that default.
                    double tol = 0;
                    DA.GetData(2, ref tol);
                    // Works on a copy so the flip below does not alter the Brep held by upstream
                    // components.
                    Rhino.Geometry.Brep br = bh.Value.DuplicateBrep();
                    // Inward-facing solids are flipped so the shell is built with outward
                    // orientation.
                    if (br.SolidOrientation == Rhino.Geometry.BrepSolidOrientation.Inward)
                        br.Flip();
                    // Starts from the Minimal meshing settings and sets the minimum edge length to
                    // five times the tolerance; for example, a tolerance of 0.025 gives a minimum
                    // edge length of 0.125.
                    Rhino.Geometry.MeshingParameters mp = Rhino.Geometry.MeshingParameters.Minimal;
                    mp.Tolerance = tol;
                    mp.MinimumEdgeLength = 5 * mp.Tolerance;
                    // Both the database tolerance and the meshing parameters reach CreateFromBrep
                    // through the options object.
                    IfcClosedShell ics = IfcClosedShell.CreateFromBrep(m, br, new ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions(m.Tolerance, mp, m));
                    List<GH_IFCClosedShell> voids = new List<GH_IFCClosedShell>();
                    // GetDataList returns false when nothing is connected to the optional voids
                    // input, which selects the plain IfcFacetedBrep branch.
                    if (DA.GetDataList(1, voids))
                    {
                        // Each void's Value is cast with as, so an item that is not an
                        // IfcClosedShell ends up as null in the list.
                        ZenviNia.Ifc.IfcFacetedBrepWithVoids ifc = new ZenviNia.Ifc.IfcFacetedBrepWithVoids(ics, voids.ConvertAll<IfcClosedShell>(x => (x as GH_IFCClosedShell).Value as IfcClosedShell));
                        // Copies the source geometry's ReferenceID onto the entity.
                        ifc.mRhinoId = geom.ReferenceID;
                        mGeneratedObjects.Add(ifc);
                        // With voids the output is wrapped as GH_IFCSolidModel; without voids it
                        // is wrapped as GH_IFCFacetedBrep.
                        GH_IFCSolidModel iso = new GH_IFCSolidModel(ifc);
                        DA.SetData(0, iso);
                    }
                    else
                    {
                        ZenviNia.Ifc.IfcFacetedBrep ifc = new ZenviNia.Ifc.IfcFacetedBrep(ics);
                        ifc.mRhinoId = geom.ReferenceID;
                        mGeneratedObjects.Add(ifc);
                        GH_IFCFacetedBrep iso = new GH_IFCFacetedBrep(ifc);
                        DA.SetData(0, iso);
                    }                            
                }
                else if( geom is GH_Mesh bMesh)
                {
                    // The Mesh branch builds options without meshing parameters, because the mesh
                    // is already faceted, and turns off merging so coplanar mesh faces are not
                    // combined.
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(m.Tolerance, m);
                    opts.MergeMeshCoPlanarFaces = false;
                    // An open mesh stops with a warning, and no IFC entity is created.
                    if (!bMesh.Value.IsClosed)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Rhino.Geometry.Mesh is not closed - use FacetedBrepWithVoids constructor");
                        return;
                    }
                    Rhino.Geometry.Mesh br = bMesh.Value.DuplicateMesh();
                    List<GH_IFCClosedShell> voids = new List<GH_IFCClosedShell>();
                    if (DA.GetDataList(1, voids))
                    {
                        List<ZenviNia.Ifc.IfcClosedShell> vs = new List<IfcClosedShell>();
                        // Uses a direct cast here, so a void whose Value is not an IfcClosedShell
                        // throws instead of becoming null as it does in the Brep branch.
                        for (int i = 0; i < voids.Count; i++)
                            vs.Add((IfcClosedShell)voids[i].Value);
                        ZenviNia.Ifc.IfcFacetedBrepWithVoids ifc = new ZenviNia.Ifc.IfcFacetedBrepWithVoids(m,br, vs, opts);
                        ifc.mRhinoId = geom.ReferenceID;
                        mGeneratedObjects.Add(ifc);
                        GH_IFCSolidModel iso = new GH_IFCSolidModel(ifc);
                        DA.SetData(0, iso);
                        return;
                    }
                    else
                    {
                        ZenviNia.Ifc.IfcFacetedBrep ifc = new ZenviNia.Ifc.IfcFacetedBrep(m, br,  opts);
                        ifc.mRhinoId = geom.ReferenceID;
                        GH_IFCFacetedBrep iso = new GH_IFCFacetedBrep(ifc);
                        mGeneratedObjects.Add(ifc);
                        DA.SetData(0, iso);
                    }
                }
            }
        }
        
        public override Guid ComponentGuid => new Guid("30C9E8FF-EEB7-4034-8413-72E123C4B062");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vek;
    }
    /// <summary>
    /// Builds a tube-like faceted solid along a curve, from an outer radius, an optional inner
    /// radius and a start value.
    /// </summary>
    public class ggCreateIFCFacetedSweptDiskSolid : ggGHComp
    {
        public ggCreateIFCFacetedSweptDiskSolid()
          : base(ggConstants.ComponentPrefix+"Rep/BReps/IfcFacetedSweptDiskSolid", "FaceSweepDiskSolid", "Create IfcFacetedSweptDiskSolid (single styled item): The representation of a tube - i.e. a sweeped disk solid with no cut ends.  Index pairs can be specified to model the internal voids", ggConstants.Category, ggConstants.SubCategory+"/h/fb24b2f12")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Directrix", "D", "Directrix", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "R", "Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("[Optional] Inner Radius", "IR", "[Optional] Inner Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("[Optional] Start", "S", "Optional start parameter", GH_ParamAccess.item);
            // Only input 2 is optional.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve c = null;
            if (DA.GetData(0, ref c))
            {
                // Starts empty, is passed to makeFacetedSweptDiskSolid, and is then handed to
                // setData along with the database.
                List<int> voidindices = new List<int>();
                double Radius = 0;
                // innerRadius defaults to NaN so that an unconnected inner radius reaches
                // makeFacetedSweptDiskSolid as NaN.
                double innerRadius = Double.NaN, start = 0;
                // Radius and start must both be read; because of the short-circuit, start is not
                // read when the radius is missing, and nothing is output when either one fails.
                if (DA.GetData(1, ref Radius) && DA.GetData(3, ref start))
                {
                    // Ignores the return value; the hidden variant below instead resets
                    // innerRadius to NaN explicitly when this read fails.
                    DA.GetData(2, ref innerRadius);
                    // The database's linear tolerance and its angular tolerance in radians both
                    // come from the same shared instance.
                    ZenviNia.Ifc.IfcGeometricRepresentationItem ifc = IfcSolidModel.makeFacetedSweptDiskSolid(belvaFenPriority.Instance.Database, c, Radius, innerRadius, start, belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database.ToleranceAngleRadians, voidindices);
                    // makeGoo chooses the Grasshopper wrapper for the returned representation
                    // item.
                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(ifc));
                    // Runs after the output is set and receives the same voidindices list that was
                    // filled during creation.
                    setData(belvaFenPriority.Instance.Database, voidindices);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vek;

        public override Guid ComponentGuid => new Guid("DCFAE401-9358-4376-B2CC-3CBB3F782D26");
    }
    /// <summary>
    /// Hidden component with the same name, category path and input layout as the swept disk
    /// component above, but with its own GUID.
    /// </summary>
    public class ggCreateIFCFacetedSweptDiskSolid_OBSOLETE : ggGHComp
    {
        public ggCreateIFCFacetedSweptDiskSolid_OBSOLETE()
          : base(ggConstants.ComponentPrefix+"Rep/BReps/IfcFacetedSweptDiskSolid", "FaceSweepDiskSolid", "Create IfcFacetedSweptDiskSolid (single styled item): The representation of a tube - i.e. a sweeped disk solid with no cut ends.  Index pairs can be specified to model the internal voids", ggConstants.Category, ggConstants.SubCategory+"/h/fb24b2f12")
        {
        }
        /// <summary>
        /// The hidden exposure keeps it off the toolbar, while definitions that reference its GUID
        /// can still load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Directrix", "D", "Directrix", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "R", "Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Inner Radius", "IR", "Inner Radius", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start", "S", "Start", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve c = null;
            if (DA.GetData(0, ref c))
            {
                List<int> voidindices = new List<int>();
                double Radius = 0;
                double innerRadius = Double.NaN, start = 0;
                if (DA.GetData(1, ref Radius) && DA.GetData(3, ref start))
                {
                    // If the inner radius is not supplied, it is forced back to NaN before the
                    // call.
                    if (!DA.GetData(2, ref innerRadius))
                        innerRadius = Double.NaN;
                    ZenviNia.Ifc.IfcGeometricRepresentationItem ifc = IfcSolidModel.makeFacetedSweptDiskSolid(belvaFenPriority.Instance.Database, c, Radius, innerRadius, start, belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database.ToleranceAngleRadians, voidindices);
                    DA.SetData(0, GH_IFCGeometricRepresentationItem.makeGoo(ifc));
                    setData(belvaFenPriority.Instance.Database, voidindices);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vek;

        public override Guid ComponentGuid => new Guid("3015540C-52C9-4F08-AC4E-D501FC70CEBA");
    }
    /// <summary>
    /// Hidden Brep-only faceted brep component: it has no tolerance input, no solid check and no
    /// orientation flip.
    /// </summary>
    public class ggCreateIFCFacetedBrepSS_OBSOLETE : ggGHComp
    {
        public ggCreateIFCFacetedBrepSS_OBSOLETE()
           : base(ggConstants.ComponentPrefix+"Rep/BReps/IfcFacetedBrepSolid", "FacetedBrepSolid", "Create IfcFacetedBrep (single styled item): Closed Brep", ggConstants.Category, ggConstants.SubCategory)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A Brep parameter, so mesh input is not accepted here, unlike the generic geometry
            // input of ggCreateIFCFacetedBrep.
            pManager.AddBrepParameter("Closed Brep", "C", "Closed Rhino.Geometry.Brep", GH_ParamAccess.item);
            pManager.AddGenericParameter("Voids", "V", "List of IfcClosedShell representing voids in the brep", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Ifc Solid", "S", "Ifc Solid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Brep geom = null;
            if (DA.GetData(0, ref geom))
            {
                // Checks only IsValid; an open but valid Brep still goes on to shell creation.
                if (geom.IsValid)
                {
                    Rhino.Geometry.Brep br = geom.Value.DuplicateBrep();
                    Rhino.Geometry.MeshingParameters mp = Rhino.Geometry.MeshingParameters.Minimal;
                    // The tolerance is fixed at 0.025 times mScaleFromCAD, and the minimum edge
                    // length is again five times that value.
                    mp.Tolerance = 0.025 * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
                    mp.MinimumEdgeLength = 5 * mp.Tolerance;
                    IfcClosedShell ics = IfcClosedShell.CreateFromBrep(belvaFenPriority.Instance.Database, br, new ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, mp, belvaFenPriority.Instance.Database));
                    List<GH_IFCClosedShell> voids = new List<GH_IFCClosedShell>();
                    // Uses the same voids rule as the main component: connected voids select
                    // IfcFacetedBrepWithVoids, otherwise a plain IfcFacetedBrep is built.
                    if (DA.GetDataList(1, voids))
                    {
                        ZenviNia.Ifc.IfcFacetedBrepWithVoids ifc = new ZenviNia.Ifc.IfcFacetedBrepWithVoids(ics, voids.ConvertAll<IfcClosedShell>(x => (x as GH_IFCClosedShell).Value as IfcClosedShell));
                        ifc.mRhinoId = geom.ReferenceID;
                        mGeneratedObjects.Add(ifc);
                        GH_IFCSolidModel iso = new GH_IFCSolidModel(ifc);
                        DA.SetData(0, iso);
                    }
                    else
                    {
                        ZenviNia.Ifc.IfcFacetedBrep ifc = new ZenviNia.Ifc.IfcFacetedBrep(ics);
                        ifc.mRhinoId = geom.ReferenceID;
                        mGeneratedObjects.Add(ifc);
                        GH_IFCFacetedBrep iso = new GH_IFCFacetedBrep(ifc);
                        DA.SetData(0, iso);
                    }
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vek;

        public override Guid ComponentGuid => new Guid("030FC44C-36D9-446A-8A5B-251E98970C2B");
    }
}
