/*
 * Creates an IfcOrganization in the shared database from a name, an optional identifier and
 * description, and optional lists of actor roles and addresses, then outputs it wrapped for
 * Grasshopper. Roles and addresses arrive as wrapped entities, such as those produced by the
 * actor-role component, and are unwrapped into the organization's Roles and Addresses collections.
 * The organization is passed to the base class's setData before output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCOrganization : ggGHComp
    {
        public ggCreateIFCOrganization() : base("Create IFC Organization", "SetIfcOrg", "Create IFC Organization.\nAsk Robin what to do here - is there such a thing. Unsure whether it should be a node that is overwriteable.", "prireVik", "OnDisk") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Id", "Id", "Id", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Roles", "Roles", "Roles", GH_ParamAccess.list);
            pManager.AddGenericParameter("Addresses", "Addresses", "Addresses", GH_ParamAccess.list);

            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Organization", "Organization", "Organization", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string id = "";
            string name = "";
            string description = "";
            List<GH_IFCActorRole> goos = new List<GH_IFCActorRole>();
            // The results of these reads are not checked, so optional inputs left empty keep their
            // empty-string starting values.
            DA.GetData(0, ref id);
            DA.GetData(1, ref name);
            DA.GetData(2, ref description);
            DA.GetDataList(3, goos);
            ZenviNia.Ifc.IfcOrganization org = new ZenviNia.Ifc.IfcOrganization(belvaFenPriority.Instance.Database, name) { Identification = id, Description = description };
            foreach (GH_IFCActorRole goo in goos)
                org.Roles.Add((ZenviNia.Ifc.IfcActorRole)goo.Value);
            List<GH_IFCAddress> l =new List<GH_IFCAddress>();
            // Addresses are appended only when GetDataList succeeds, each wrapper's value being
            // converted with as.
            if(DA.GetDataList(4, l))
                org.Addresses.AddRange(l.Select((a) => a.Value as ZenviNia.Ifc.IfcAddress));
            setData(org);
            DA.SetData(0, new GH_IFCOrganization(org));
        }
        public override Guid ComponentGuid { get { return new Guid("A014CDE8-9023-4C8B-A765-CEC8F16F2718"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vei; } }
    }
}
