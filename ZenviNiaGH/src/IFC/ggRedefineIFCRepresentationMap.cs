/*
 * Redefines the geometry of an existing IFC representation map using a list of representation
 * items supplied in Grasshopper. The map and the item list come from the two inputs. Each wrapped
 * value is unwrapped to its IFC type, and RedefineGeometry is then called on the map. The
 * component has no outputs and acts only by changing the map it was given.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Windows;
using System.ComponentModel;
using System.ServiceModel;

using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggRedefineIFCRepresentationMap : ggGHComp
    {

        public ggRedefineIFCRepresentationMap()
            : base(ggGHInfo.NamePrefix + "RepresentationMap Redefine", "IFC RepresentationMap Redefine", "RepresentationMap Redefine", ggGHInfo.Category, ggGHInfo.SubCategory + "Spatial")
        {
        }
        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps the component off the toolbar, while definitions that already
            // contain it still load.
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Map", "RepresentationMap", "Existing IFCRepresentationMap to redefine", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "Representations", "Representations defining the Representation Map", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap ifcrm = null;
            // If either input cannot be read, the solve ends before the map is touched.
            if (!DA.GetData(0, ref ifcrm))
                return;
            List<GH_IFCRepresentationItem> reps = new List<GH_IFCRepresentationItem>();
            // Each item wrapper's Value is cast to IfcRepresentationItem, and the map's Value is
            // taken with an as-cast, before both go to RedefineGeometry.
            if (!DA.GetDataList(1, reps))
                return;
            (ifcrm.Value as IfcRepresentationMap).RedefineGeometry(reps.ConvertAll((a) => (IfcRepresentationItem)a.Value));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("48bdcc24-9f0d-4f34-b172-7afcdc320b78"); }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.vdh;
            }
        }
    }
}
