/*
 * Builds an IfcConnectedFaceSet from a list of face wrappers in one Grasshopper solve.
 * SolveInstance reads input 0 as GH_IFCFace items and unwraps each Value as an IfcFace. It wraps
 * the new set in GH_IFCConnectedFaceSet for output 0 and hands the set itself to setData.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class encapsulating Grasshopper GH_Component to construct an <see cref="IfcConnectedFaceSet"/>.
    /// </summary>
    public class ggCreateIFCConnectedFaceSetFaces : ggGHComp
    {
        public ggCreateIFCConnectedFaceSetFaces() : base(ifcbla, "IFCCFS", "IFCCFS", CategoryCreate, SubCategoryGeometry)
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Faces", "Faces", "Faces", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcConnectedFaceSet", "IfcConnectedFaceSet", "IfcConnectedFaceSet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            List<GH_IFCFace> gh_faces = new List<GH_IFCFace>();
            // GetDataList returns false when input 0 holds no data; then no set is built and
            // output 0 stays empty.
            if (DA.GetDataList(0, gh_faces))
            {
                // Every wrapper's Value must be an IfcFace, because this is a direct cast rather
                // than an as-conversion; the faces go into the set in input order.
                IfcConnectedFaceSet cfs = new IfcConnectedFaceSet(gh_faces.ConvertAll(x => (IfcFace)x.Value));
                GH_IFCConnectedFaceSet gh_cfs = new GH_IFCConnectedFaceSet(cfs);
                DA.SetData(0, gh_cfs);
                setData(cfs);
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("A0E1B42A-FBAF-4A5C-A0AE-655580377DD7");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfd;
            }
        }
    }
}
