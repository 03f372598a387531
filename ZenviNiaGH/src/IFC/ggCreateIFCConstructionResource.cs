/*
 * Grasshopper component that creates an IFC construction resource under an existing IFC project or
 * resource and outputs it wrapped as GH_IFCResource. The first input supplies the parent object
 * definition, and the second supplies the GUID passed to the parent database's factory. The new
 * resource is declared on a project or nested in a parent resource. The optional text fields and a
 * base quantity are then copied onto it when they are supplied. Base class processing runs before
 * any input is read, and setData is called on the finished resource before it is output.
 */
using System;
using Grasshopper.Kernel;
using GH_IO.Types;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCConstructionResource : ggGuidCompIFC
    {
        public ggCreateIFCConstructionResource() : base("vLZDxHOprlluniq8wAQNDVkSWPkO3FsMi1DI81Wc", "Construction Resource", "Create IFC Construction Resource", "IFC", "Factory") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("F6ybh4MaFFjTkpxyyG7qqwG2MNnMEf6VbtV3FuPUSDxmdqG4", "Surface", "Info for Ifc.Project or Ifc.Resource to attach to", GH_ParamAccess.item);
            pManager.AddTextParameter("vgAMkRqsrHYEVmheNzQfx9pdIdKnkDsTekYuUI", "GUID", "Unique Identifier for IFC Construction Resource", GH_ParamAccess.item);
            pManager.AddTextParameter("o8cj10AWcD4mn_8XPib_k3cn_wUyt48P3GW_DhUQc2YgDeyTs2a", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("iEsvtSmshdXCAKp9iKpuRXgAtS2GS9JuAm3ixPv", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LGLnfC_uPKKHHhx6ltvmJXpaSfYc9bmnHBiSexwNkijTV1O1pJh", "ObjectType", "Object Type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("HFGddQEduY_wuXDa7ep2Vsm_LRxw_lEWk5jVZ3nwxR604ZAGB6w", "IfcIdentifier", "Identifier", GH_ParamAccess.item, "");
            pManager.AddTextParameter("xWq8hFErUdVn0gUWb9bKdhYVS3HJ4YXFJIPoMoaXO8Ok0zXXKfy", "LongDescription", "Long Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("mw6SCElXnfN_9iiSxaR57LkcQQkbHHM8iRg__9DKLwkJ0yhVXOC", "BaseQuantity", ggGHBasic.descriptionPrefix() + "Physical Quantity related to resource (e.g. volume)", GH_ParamAccess.item);
            pManager.AddGenericParameter("zCPaDa76Avs2J_4Qgm5Bx9ILXWvIlqMvvofXVfYJ9On0jMCmuam", "QuantitySet", ggGHBasic.descriptionPrefix() + "Attach Element QuantitySet Properties", GH_ParamAccess.item);
            int i = pManager.AddGenericParameter("Physical Quantity", "Quantity", "Physical Quantity", GH_ParamAccess.item);
            // With i equal to 9 (ten inputs, indices 0 to 9), this marks indices 2 to 9 optional,
            // so the parent and GUID inputs remain required.
            pManager[i].Optional = pManager[i - 1].Optional = pManager[i - 2].Optional = pManager[i - 3].Optional = pManager[i - 4].Optional = pManager[i - 5].Optional = pManager[i - 6].Optional = pManager[i - 7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("vGuoSf2ANEODObwsaZ1utTeZLdJtwst5JVp", "Resource", "Nested Resource", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            // Both the parent and the GUID must be present; if either GetData call fails, the
            // method ends with no output and no message.
            if (DA.GetData(0, ref goo))
            {
                string guid = "";
                if (DA.GetData(1, ref guid))
                {
                    IfcObjectDefinition parent = goo.Value as IfcObjectDefinition;
                    IfcProject project = parent as IfcProject;
                    IfcResource parentResource = parent as IfcResource;
                    // Only an IfcProject or IfcResource parent is accepted; any other object
                    // definition stops the solve with an error before the factory is called.
                    if(project == null && parentResource == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "\"GUID\" is not specific for an IFC Project or IFC Resource. It will apply same GUID to Resource, and may not be unique"); return;
                    }

                    // The resource is made by the parent's own database factory, so it lives in
                    // the same database as the parent; a project declares it, while a resource
                    // nests it.
                    IfcConstructionResource ce = parent.Database.Factory.createResource(guid);
                    if (project != null)
                        project.AddDeclared(ce);
                    else
                        parentResource.AddNested(ce);
                    // Each text field is assigned only when its input yields a value; otherwise
                    // the property keeps whatever the factory gave it.
                    string name = "";
                    if (DA.GetData(2, ref name))
                        ce.Name = name;
                    string description = "";
                    if (DA.GetData(3, ref description))
                        ce.Description = description;
                    string objType = "";
                    if (DA.GetData(4, ref objType))
                        ce.ObjectType = objType;
                    string ident = "";
                    if (DA.GetData(5, ref ident))
                        ce.Identification = ident;
                    string longDescription = "";
                    if (DA.GetData(6, ref longDescription))
                        ce.LongDescription = longDescription;
                    GH_IFCPhysicalQuantity baseQ = null;
                    // The base quantity is read from the last input (index 9). The as-cast leaves
                    // BaseQuantity null when the wrapped value is not an IfcPhysicalQuantity.
                    if (DA.GetData(9, ref baseQ))
                        ce.BaseQuantity = baseQ.Value as IfcPhysicalQuantity;
                    setData(ce);
                    DA.SetData(0, new GH_IFCResource(ce));
                }
            }
        }

        public override Guid ComponentGuid { get { return new Guid("4U69V2LDrFQTaC90WDubKKErb7zEwUQOZ"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCConstructionResource; } }
    }
}
