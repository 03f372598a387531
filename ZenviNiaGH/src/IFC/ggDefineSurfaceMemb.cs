using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component for defining surface type structural members
    /// </summary>
    public class ggDefineSurfaceMemb : ggGuidCompIFC
    {
        /// <summary>ggDefineSurfaceMemb Constructor</summary>
        public ggDefineSurfaceMemb() : base(ggGHStrings.NamePrefix + "StructMember.Surface", "SurfaceMemb", "Defines IfcStructuralSurfaceMember for finite element applications", ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + TABNAMESTRUCTURENODE) { }

        /// <summary>
        /// Gets the exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        /// <summary>
        /// Clears the data.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
        }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "geo", "Planar Surface", GH_ParamAccess.item);
            pManager.AddGenericParameter("SurfaceParams", SurfaceParamsName, SurfaceParamsName, GH_ParamAccess.item);
			pManager[1].Optional = true;
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        /// <param name="pManager">The p manager.</param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("element", "e", "IfcElement", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Nothing is output unless input 0 yields a value; the element goo is then cast with
            // "as", so a non-IfcElement value leaves e null.
            GH_IFCElement elementGoo = null;
            if (DA.GetData(0, ref elementGoo))
            {
				// Default parameters are used when no SurfaceParams is connected, because input 1
				// is optional.
				StructuralSurfaceMemberParams smParams = new StructuralSurfaceMemberParams();
                GH_IFCSurfaceMembParams param = null;
				if (DA.GetData(1, ref param))
					smParams = param.Value;
				List<int> warnings = new List<int>();
                ZenviNia.Ifc.IfcElement e = elementGoo.Value as ZenviNia.Ifc.IfcElement;
				// Only the type, external flag, thickness, boundary condition and analytical model
				// are taken from the parameters; the member is built against the element's own
				// database.
				IfcStructuralSurfaceMember surface = e.AddStructuralSurfaceMemb(smParams.MemberType, smParams.IsActive, smParams.Thickness, smParams.FaceCondition, smParams.Analytical, new IfcRepresentationItem.GeometryGenerateOptions(e.Database), null, warnings);
                // Output 0 stays empty when no member could be created, but warnings are still
                // reported below.
                if (surface != null)
                    DA.SetData(0, new GH_IFCStructuralSurfaceMember (surface));
                // Warnings are reported against the shared assembly database, not e.Database.
                setData(belvaFenPriority.Instance.Database, warnings);
			}
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("17933312-41bf-46d7-8200-f16941e59d75"); } }
        
        /// <summary>
        /// Icons
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.DefineSurfaceMemb;
            }
        }
    }
}
