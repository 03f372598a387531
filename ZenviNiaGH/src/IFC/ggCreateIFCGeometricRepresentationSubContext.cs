/*
 * Provides a Grasshopper enum parameter for geometric projection values and a hidden component
 * that builds an IfcGeometricRepresentationContext in the shared singleton database. The context
 * takes an identifier, a type, a dimension and the database tolerance, plus an optional world
 * coordinate system from a plane and an optional true-north direction. Step ids of the context,
 * the placement and the direction go into one list, which is handed to setData before the wrapped
 * context is output. Any exception during the build becomes an error message instead of output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Enum parameter specialized for IfcGeometricProjectionEnum; all of its behavior comes from
    /// ggEnumParam.
    /// </summary>
    public class ParamIfcGeometricProjection : ggEnumParam<IfcGeometricProjectionEnum>
    {
        public ParamIfcGeometricProjection()
        { }
        /// <summary>
        /// Grasshopper identifies this parameter type in saved definitions by this fixed GUID, so
        /// it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("BD65C7F0-68BA-435b-BD64-9BA12055AE9C"); } }
    }
    /// <summary>
    /// Ggcreateifcgeometricrepresentationsubcontext class.
    /// </summary>
    public class ggCreateIFCGeometricRepresentationSubContext : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCGeometricRepresentationSubContext class.
        /// </summary>
        public ggCreateIFCGeometricRepresentationSubContext()
          : base("IfcGeometricRepresentationSubContext", "createContext",
              "Create IfcGeometricRepresentationSubContext for use within IFC object styling",
              norteVio.categoryIFC, "Style")
            { Hidden = true; }
        /// <summary>
        /// Handles exposure.
        /// </summary>
        /// <returns>The result.</returns>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Performs registerinputparams.
        /// </summary>
        /// <param name="pManager">The pManager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Identifier defaults to an empty string and dimension defaults to 3.
            pManager.AddTextParameter("Identifier", "id", "Identifier", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type", "type", "Type", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Dimension", "dim", "Dimension", GH_ParamAccess.item, 3);
            pManager.AddPlaneParameter("DefinitivePlacement", "definitive", "DefinitivePlacement", GH_ParamAccess.item);
            pManager.AddVectorParameter("TrueNorth", "trueNthrn", "Directional vector (x & y only) defining True North", GH_ParamAccess.item);
            // Only inputs 0 to 4 exist at this point, so the optional flags for the last two
            // inputs are set after those inputs are added.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
            pManager.AddGenericParameter("ParentContext", "parent", "ParentContext", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scale", "scale", "Scale", GH_ParamAccess.item, 1);
            pManager[5].Optional = pManager[6].Optional = true;
        }
        /// <summary>
        /// Performs registeroutputparams.
        /// </summary>
        /// <param name="pManager">The pManager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC GeometricRepresentationSubContext", "context", "IFC GeometricRepresentationSubContext", GH_ParamAccess.item);
        }

        /// <summary>
        /// Performs solveinstance.
        /// </summary>
        /// <param name="DA">The DA.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string id = "";
                // Output is produced only when an identifier is obtained.
                if (DA.GetData<string>(0, ref id))
                {
                    string type = "";
                    DA.GetData<string>(1, ref type);
                    int dim = 3;
                    DA.GetData<int>(2, ref dim);
                    List<int> ids = new List<int>();
                    // Dimension (3 unless overridden) and the database tolerance go into the
                    // constructor. Identifier and type are set afterwards, and the context's own
                    // step id is the first entry in ids.
                    IfcGeometricRepresentationContext igrc = new IfcGeometricRepresentationContext(belvaFenPriority.Instance.Database, dim, belvaFenPriority.Instance.Database.Tolerance);
                    igrc.ContextIdentifier = id;
                    igrc.ContextType = type;
                    ids.Add(igrc.StepId);
                    Plane pl = Plane.Unset;
                    if (DA.GetData<Plane>(3, ref pl))
                    {
                        // Plane.Unset is invalid, so this check also rejects the initial value;
                        // the placement constructor appends its step ids to ids.
                        if (pl.IsValid)
                        {
                            IfcAxis2Placement3D ia = new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, pl, ids);
                            igrc.WorldCoordinateSystem = ia;
                        }
                    }
                    Vector3d trueNorth = Vector3d.Unset;
                    if (DA.GetData<Vector3d>(4, ref trueNorth))
                    {
                        if (trueNorth.IsValid)
                        {
                            // Only X and Y are used, so a vector (0, 1, 5) gives the direction (0,
                            // 1).
                            igrc.TrueNorth = new IfcDirection(belvaFenPriority.Instance.Database, trueNorth.X, trueNorth.Y);
                            ids.Add(igrc.TrueNorth.StepId);
                        }
                    }
                    GH_IFCEntity ent = new GH_IFCEntity(igrc);
                    // setData runs before the output is set and uses the same singleton database
                    // the context was created in.
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, ent);
                }
            }
            catch (Exception error)
            {
                // The message carries the exception text and stack trace; no output is set for
                // this solve.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid or incomplete IfcGeometricRepresentationSubContext\r\n" + error.Message + error.StackTrace);
            }

        }
        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("704845d8-7641-46fb-875a-f6ecbcac7189"); } }
        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ven; } }
    }
}
