/*
 * Breaks a polygonal face set into its coordinate container and its list of indexed faces. The
 * coordinates go out as a GH_IFCCartesianPointList3D when the entity holds that concrete type,
 * which the point-list reader in this group accepts as input. Any other coordinate type goes out
 * in a generic representation item wrapper. As in the other readers, SolveInstance does nothing
 * until insertSucceeded is true and the base SolveInstance has run.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikPolygonalFaceSet : prireVikImportComponent
    {
        public prireVikPolygonalFaceSet() : base("prireVikPolygonalFaceSet", "prireVikPolygonalFaceSet", "retrieve data from ifc polygonal face set", "prireVik", ggLocalisation.RemoveAccents("IFCÉléments de géométrie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Coordinates", "Coordinates", "Coordinates", GH_ParamAccess.item);
            pManager.AddGenericParameter("Faces", "Faces", "Faces", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCPolygonalFaceSet gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcPolygonalFaceSet polyface = (IfcPolygonalFaceSet)gh.Value;
                if (polyface != null)
                {
                    // The as cast yields null for any other coordinate type, and that null selects
                    // the fallback branch below instead of causing a failure.
                    IfcCartesianPointList3D cpList = polyface.Coordinates as IfcCartesianPointList3D;
                    if (cpList != null)
                        DA.SetData(0, new GH_IFCCartesianPointList3D(cpList));
                    else
                        DA.SetData(0, new GH_IFCRepresentationItem(polyface.Coordinates));
                    // ConvertAll builds a new list with one GH_IFCGeometricRepresentationItem per
                    // face, keeping the face order, and zero faces give an empty list.
                    DA.SetDataList(1, polyface.Faces.ConvertAll(new Converter<IfcIndexedPolygonalFace, GH_IFCGeometricRepresentationItem>(item => new GH_IFCGeometricRepresentationItem(item))));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("d344011d-066a-4e28-8d0c-7c1268d7a934"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vet;
    }
}
