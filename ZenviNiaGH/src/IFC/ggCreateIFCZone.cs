/*
 * Hidden Grasshopper component, marked obsolete by its name prefix, that builds an IfcZone inside
 * a spatial element from the first input and outputs it wrapped as an IFC group. The name, long
 * name, description and GlobalId come from optional text inputs. The spaces come from a list input
 * and are cast to IfcSpace. After the zone is built, its step id is passed to setData together
 * with the element's database.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCZone : ggGuidCompIFC
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.quarternary;
        public ggCreateIFCZone() : base("ggObsolete".ToString()+"IFCZone", "Zone", "Create Zone", "IFC", "File") { Hidden = true; }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Building", "B", "Building IfcRoot", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Zone", "Z", "Zone Name", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "Zn", "Optional IFC LongName", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "IFC Description", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("GlobalId", "G", "GlobalId", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Spaces", "Sp", "Optional IFC Spaces", Grasshopper.Kernel.GH_ParamAccess.list);
            // Every input except the host is optional. A missing GlobalId leaves globalId as the
            // empty string that is then handed to getGuid.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Id", "I", "IFC Zone", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "", longName = "", description = "", globalId = "";
            DA.GetData(1, ref name);
            DA.GetData(2, ref longName);
            DA.GetData(3, ref description);
            DA.GetData(4, ref globalId);
            GH_IFCSpatialElement host = null;
            // Without a host element there is no database to build the zone in, so the solve ends
            // with no output.
            if (!DA.GetData(0, ref host))
                return;
            List<int> steps = new List<int>();
            List<GH_IFCSpace> spaces = new List<GH_IFCSpace>();
            DA.GetDataList(5, spaces);
            ZenviNia.Ifc.IfcSpatialElement element = (ZenviNia.Ifc.IfcSpatialElement)host.Value;
            // The conversion uses 'as', so any wrapped value that is not an IfcSpace becomes null
            // in the list given to the zone.
            ZenviNia.Ifc.IfcZone zone = new ZenviNia.Ifc.IfcZone(element, name, spaces.ConvertAll(x => x.Value as ZenviNia.Ifc.IfcSpace))
            { Guid = getGuid(globalId), Description = description, LongName = longName };
            // The step id can only be read here, once the zone exists in the element's database.
            steps.Add(zone.StepId);
            GH_IFCGroup dohSet = new GH_IFCGroup(zone);
            // The recorded step ids are tied to the host element's database, not to any other
            // model.
            setData(element.Database, steps);
            DA.SetData(0, dohSet);
        }
        public override Guid ComponentGuid { get { return new Guid("501b9c1a-7854-4dfa-9025-9da5b653894c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
