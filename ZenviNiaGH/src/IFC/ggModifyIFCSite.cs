/*
 * Edits an existing IFC site in place. Latitude, longitude, elevation and land title number are
 * each written only when the matching optional input carries a value. Latitude and longitude are
 * wrapped as compound plane angle measures, elevation is stored as the plain number, and the same
 * site object is wrapped for output.
 */
using System;

using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
    {
    public class ggModifyIFCSite : ggGHComp
        {
        public ggModifyIFCSite() : base(string.Concat(ggGHConstants.NamePrefix, "CreateIFCSite"), "Modifify existing or create new IFCSite", "Site", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Admin")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
            {
            int index = pManager.AddGenericParameter("IFCSite", "Site", "IFCSite", GH_ParamAccess.item);
            int index0 = pManager.AddNumberParameter("Latitude", "LAT", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("Longitude", "LONG", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "ELEV", "Distance above ground and/or mean sea", GH_ParamAccess.item);
            pManager.AddTextParameter("LandTitle", "LandTitle", "Real estate number", GH_ParamAccess.item);
            // index0 is 1, so this chained assignment makes inputs 1 to 4 optional while the site
            // input stays required.
            pManager[index0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
            }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
            {
            pManager.AddGenericParameter("IFCSite", "Site", "IFCSite", GH_ParamAccess.item);
            }
        protected override void SolveInstance(IGH_DataAccess DA)
            {
            base.SolveInstance(DA);
            GH_IFCSite ghSite = null;
            if (DA.GetData(0, ref ghSite))
                {
                IfcSite site = ghSite.Value as IfcSite;
                // The zeros are only defaults for the ref arguments; a zero reaches the site only
                // when an input actually supplies zero.
                double lat = 0, lon = 0, elev = 0;
                // A supplied latitude such as 51.5 is passed as a double to the
                // IfcCompoundPlaneAngleMeasure constructor, which decides how it is split into
                // angle parts.
                if (DA.GetData(1, ref lat))
                    site.RefLatitude = new IfcCompoundPlaneAngleMeasure(lat);
                if (DA.GetData(2, ref lon))
                    site.RefLongitude = new IfcCompoundPlaneAngleMeasure(lon);
                if (DA.GetData(3, ref elev))
                    site.RefElevation = elev;
                // Any supplied text, including an empty one, replaces the land title number.
                string planTitle = "";
                if (DA.GetData(4, ref planTitle))
                    site.LandTitleNumber = planTitle;

                DA.SetData(0, new GH_IFCSite(site));
                }
            }
        public override Guid ComponentGuid { get { return new Guid("32CD83BF-A617-4869-BDCB-EA488ED88C3A"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Mesh; } }
        }
    }
