/*
 * Compares two IFC projects and reports the products that exist on only one side. Each project is
 * flattened into a string-keyed product dictionary. A product counts as unmatched when its
 * GlobalId is not a key of the other project's dictionary, and products without a representation
 * are skipped in both directions. Unmatched products of the first input go to the first output,
 * and those of the second input go to the second output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCompareIFCProducts : ggGHComp
    {
        public ggCompareIFCProducts()
          : base("IFCDeltaProducts", "IFCDelta", "New and Deleted Products between two IFC Documents", "ZenviNia", "IFC") { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override Bitmap Icon { get { return Properties.Resources.IFCProduct; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Before", "B", "IFC Document (before)", GH_ParamAccess.item);
            pManager.AddGenericParameter("After", "A", "IFC Document (after)", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("DeletedProduct", "D", "IFC Product in Document A that is not matched in document B", GH_ParamAccess.list);
            pManager.AddGeometryParameter("NewProduct", "N", "IFC Product in Document B that is not matched in document A", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProject project1 = null, project2 = null;
            if (!DA.GetData(0, ref project1))
                return;
            if (!DA.GetData(1, ref project2))
                return;
            Ifc.IfcProject p1 = project1.Value as Ifc.IfcProject, p2 = project2.Value as Ifc.IfcProject;
            Dictionary<string, Ifc.IfcProduct> dict1 = p1.AllObjectDictionary();
            Dictionary<string, Ifc.IfcProduct> dict2 = p2.AllObjectDictionary();
            List<GH_IFCProduct> p = new List<GH_IFCProduct>();
            List<GH_IFCProduct> np = new List<GH_IFCProduct>();
            foreach (Ifc.IfcProduct ip1 in dict1.Values)
            {
                // Matching is by GlobalId only, so a product that changed its attributes or
                // geometry but kept its GlobalId is not reported. Example: before holds keys A and
                // B and after holds B and C; A is reported as deleted here and C as new in the
                // next loop.
                if (ip1.Representation != null && !dict2.ContainsKey(ip1.GlobalId))
                    p.Add(new GH_IFCProduct(ip1));
            }
            foreach (Ifc.IfcProduct ip2 in dict2.Values)
            {
                if (ip2.Representation != null && !dict1.ContainsKey(ip2.GlobalId))
                    np.Add(new GH_IFCProduct(ip2));
            }
            DA.SetDataList(0, p);
            DA.SetDataList(1, np);
        }
        /// <summary>
        /// Grasshopper identifies the component by this Guid in saved definitions, so it must stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("1A844311-2FDB-43DE-A037-88A84399AB2B");
    }
}
