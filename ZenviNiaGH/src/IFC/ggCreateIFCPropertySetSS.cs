/*
 * Builds an IFC property set of single-value area, length, width and volume properties in SI
 * units, attaches it to a related IFC object and outputs it with running totals. Each supplied
 * value both becomes a property and is added, unscaled, to a field total that persists across
 * SolveInstance calls until ClearData zeroes it. One ids list is passed through every property and
 * set constructor and then to setData with the database.
 */
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Types ;
using System ;
using System.Collections.Generic ;

using ZenviNia.Ifc ;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertySetSS : ggGHComp
    {
        /// <summary>
        /// Running totals of the raw area, length, width and volume inputs; two solves with areas 2
        /// and 3 leave the area total at 5 until ClearData runs.
        /// </summary>
        private double cdf = 0, cdg = 0, cdh = 0, cdi = 0 ;
        public ggCreateIFCPropertySetSS() : base("gg-ADD PropSet (sqnc)", "綺合PSS", "Create single-sequencial IFC Property Set", ggLibGH.IFCAdditionsName, ggLibGH.IFCAdditionsSubName) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden ; } }
        /// <summary>
        /// SolveInstance reads inputs by position: 0 name, 1 description, 2 to 5 area, length,
        /// width and volume, 6 related object.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("PropertySetName", "PSN", "Name for property set", GH_ParamAccess.item) ;
            pManager.AddTextParameter("Description", "D", "Description for property set", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area", "A", "Area to be recorded in property set (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Length", "L", "Length to be recorded in property set (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Width", "W", "Width to be recorded in property set (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Volume", "V", "Volume to be recorded in property set (if provided)", GH_ParamAccess.item) ;
            // Only indices 1 to 5 become optional, so the name and the related object stay
            // required.
            for (int i = 1 ; i <= 5 ; i++)
                pManager[i].Optional = true ;
            pManager.AddGeometryParameter(ggLibGH.RelatedObject.name, ggLibGH.RelatedObject.symbol, ggLibGH.RelatedObject.description, GH_ParamAccess.item) ;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggLibGH.PropertySet.name, ggLibGH.PropertySet.symbol, ggLibGH.PropertySet.description, GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalArea", "cA", "Total area recorded in property set", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalLength", "cL", "Total length recorded in property set", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalWidth", "cW", "Total width recorded in property set", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalVolume", "cV", "TotalVolume recorded in property set", GH_ParamAccess.item);
		}
		public override void ClearData()
		{
            // Resetting here makes the next solution start its totals from zero.
            cdf = cdg = cdh = cdi = 0 ;
			base.ClearData();
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_String psn = null;
                // The name and the related object are both needed; without either the method
                // returns before any total is written.
                if (!DA.GetData(0, ref psn))
                    return;
                GH_IFCRoot rp = new GH_IFCRoot();
                if (!DA.GetData(6, ref rp))
                    return;
                GH_String d = new GH_String("");
                DA.GetData(1, ref d);
                GH_Number ghA = new GH_Number(0), ghL = new GH_Number(0), ghW = new GH_Number(0), ghV = new GH_Number(0);
				// This list is handed to every IfcPropertySingleValue, to the IfcPropertySet and
				// finally to setData, so all of them share it.
				List<int> ids = new List<int>() ;
				List<IfcProperty> props = new List<IfcProperty>();
                GH_IFCEntity e ;
				if (DA.GetData(2, ref ghA))
				{
					// No unit factor applies: totals add the raw input and each property is tagged
					// with the factory SI unit.
					cdf += ghA.Value;
					IfcAreaMeasure value = new IfcAreaMeasure(ghA.Value);
					IfcProperty p = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Area", value, ids) { Unit = belvaFenPriority.Instance.Database.Factory.SIArea };
					props.Add(p);
				}
				// Each total is written whether or not its value arrived, so it shows the sum so
				// far.
				DA.SetData(1, new GH_Number(cdf));
				if (DA.GetData(3, ref ghL))
				{
					cdg += ghL.Value;
					IfcLengthMeasure value = new IfcLengthMeasure(ghL.Value);
					IfcProperty p = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Length", value, ids) { Unit = belvaFenPriority.Instance.Database.Factory.SILength };
					props.Add(p);
				}
				DA.SetData(2, new GH_Number(cdg));
				if (DA.GetData(4, ref ghW))
				{
					cdh += ghW.Value;
					IfcLengthMeasure value = new IfcLengthMeasure(ghW.Value);
					IfcProperty p = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Width", value, ids) { Unit = belvaFenPriority.Instance.Database.Factory.SILength };
					props.Add(p);
				}
				DA.SetData(3, new GH_Number(cdh));
				if (DA.GetData(5, ref ghV))
				{
					cdi += ghV.Value;
					IfcVolumeMeasure value = new IfcVolumeMeasure(ghV.Value);
					IfcProperty p = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Volume", value, ids) { Unit = belvaFenPriority.Instance.Database.Factory.SIVolume };
					props.Add(p);
				}
                DA.SetData(4, new GH_Number(cdi));

                // The set is created even when no value arrived and props is empty.
                IfcPropertySet ps = new IfcPropertySet(psn.Value, props, ids) { Description = d.Value };
                // The cast throws when the related value is not an IfcObject, which the catch
                // below turns into an error message.
                ps.RelateObjectDefinition((IfcObject)rp.Value);
                e = new GH_IFCEntity(ps);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, e);
			}
			catch (Exception ex)
			{
				this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message + ex.StackTrace) ;
			}
        }
        public override Guid ComponentGuid { get { return new Guid("B57D3A02-A5CA-4382-989F-3554E198962D"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Obsolete24; } }
    }
}
