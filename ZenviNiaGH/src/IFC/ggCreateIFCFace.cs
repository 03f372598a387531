/*
 * Turns a list of IfcVertexPoint wrappers into an IfcFace. SolveInstance rejects lists with fewer
 * than three vertices by raising an error. Otherwise it unwraps each vertex in input order and
 * builds the face. It outputs the face wrapped in GH_IFCFace and passes the ids list to setData
 * with the database of belvaFenPriority.Instance.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class encapsulating Grasshopper GH_Component to construct an <see cref="IfcFace"/>.
    /// </summary>
    public class ggCreateIFCFace : ggGHComp
    {
        public ggCreateIFCFace() : base(ifcbla, "IFCFACE", "IFCFACE", CategoryCreate, SubCategoryGeometry)
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.quarternary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Vertices", "Vertices", "Vertices", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcFace", "IfcFace", "IfcFace", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            List<GH_IFCVertex> gh_vertices = new List<GH_IFCVertex>();
            if (DA.GetDataList(0, gh_vertices))
            {
                List<int> ids = new List<int>();
                int c = gh_vertices.Count;
                // A face needs at least three corners; with two vertices, for example, the
                // component stops here, so the output stays empty and setData is not called.
                if (c < 3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least 3 vertices required for Face");
                    return;
                }
                // ids goes in empty and travels through the IfcFace constructor to setData; this
                // method adds no ids itself. Each vertex Value must be an IfcVertexPoint for the
                // direct cast.
                DA.SetData(0, new GH_IFCFace(new IfcFace(gh_vertices.ConvertAll(x => (IfcVertexPoint)x.Value), ids)));

                setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("9E4CD4AA-6AD1-4D42-96E9-3D99C7F47A5F");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdi;
            }
        }
    }
}
