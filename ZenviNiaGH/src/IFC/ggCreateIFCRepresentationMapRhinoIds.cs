/*
 * Converts a list of Rhino object ids into one IFC representation map in the shared
 * belvaFenPriority database.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRepresentationMapRhinoIds : ggGHComp
    {
        public ggCreateIFCRepresentationMapRhinoIds() : base(ao.bla + ("\uadb2"), ("\uad97"), ("\uad91"), ao.bkx, ao.blc + ("\uad14"))
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(("\uad27"), ("\uadd9"), ("\uadcb"), GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(("\uadf3"), ("\uafd6"), ("\uadf3"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<Guid> rhinoIds = new List<Guid>();
            // Nothing is output unless the id list on input 0 can be read.
            if (DA.GetDataList(0, rhinoIds))
            {
                // Filled by ConvertObjectIds, then handed to setData together with the database.
                List<int> indices = new List<int>();
                MeshingParameters meshingParameters = MeshingParameters.Minimal;
                // The meshing tolerance is 0.025 scaled by GGRhino.mScaleFromCAD, and the minimum
                // edge length is five times that tolerance. With a scale of 1000, the tolerance is
                // 25 and the minimum edge is 125.
                meshingParameters.Tolerance = 0.025 * ZenviNia.SolviFen.GGRhino.mScaleFromCAD; meshingParameters.MinimumEdgeLength = 5 * meshingParameters.Tolerance;
                // Pairs the database's own tolerance with these meshing settings, so every id is
                // converted under the same rules.
                IfcRepresentationItem.GeometryToIfcOptions options = new ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, meshingParameters, belvaFenPriority.Instance.Database);
                GenerationFactory factory = new GenerationFactory(false);
                // Converts all ids in one call and appends the new entities to the inherited
                // mGeneratedObjects list.
                GH_IFCRepresentationMap representationMap = new GH_IFCRepresentationMap(IfcRepresentationMap.ConvertObjectIds(belvaFenPriority.Instance.Database, options, rhinoIds, indices, mGeneratedObjects, factory));
                setData(belvaFenPriority.Instance.Database, indices);
                DA.SetData(0, representationMap);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(("\uafd4")); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfl;
            }
        }
    }
}
