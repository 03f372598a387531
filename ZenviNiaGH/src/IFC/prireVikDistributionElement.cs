/*
 * Reads an IFC distribution element from its wrapper and outputs its identity strings, its tag and
 * its connected ports. SolveInstance casts input 0's wrapped value to IfcDistributionElement and
 * writes five text outputs by index. It then turns each port relationship into a port wrapper for
 * the list output. Its exposure is hidden, so it is kept off the toolbar.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikDistributionElement : prireVikImportComponent
    {
        public prireVikDistributionElement()
          : base("prireVikDistributionElement", "DistributionElement", "Generic element of a building service system.", "IFC", "Object Data") { Hidden = true; }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "E", "IFC Element", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "Guid", "Globally Unique Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Optional name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Optional description", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "ObjectType", "Optional type", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Optional Tag : IfcIdentifier - Unique element instance marking for construction and fabrication quality assignment identification within a given project", GH_ParamAccess.item);
            pManager.AddGenericParameter("HasPorts", "HasPorts", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCDistributionElement ghDistributionElement = null;
            // No data on input 0, or a null wrapped value, returns before any output is written.
            // The cast requires the value to be an IfcDistributionElement.
            if (!DA.GetData(0, ref ghDistributionElement))
                return;
            IfcDistributionElement ifcDistributionElement = (IfcDistributionElement)ghDistributionElement.Value;
            if (ifcDistributionElement == null)
                return;
            // Plain strings are passed here and left to the text outputs to convert, rather than
            // being wrapped in GH_String first.
            DA.SetData(0, ifcDistributionElement.GlobalId);
            DA.SetData(1, ifcDistributionElement.Name);
            DA.SetData(2, ifcDistributionElement.Description);
            // The backing field mObjectType is read here, not a property.
            DA.SetData(3, ifcDistributionElement.mObjectType);
            DA.SetData(4, ifcDistributionElement.Tag);
            // ConvertAll maps each port relationship to a GH_IFCPort of its RelatingPort, one item
            // per relationship in the same order. An empty HasPorts gives an empty list.
            DA.SetDataList(5, ifcDistributionElement.HasPorts.ConvertAll((IfcRelConnectsPortToElement a) => new GH_IFCPort(a.RelatingPort)));
        }

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this Guid, so it has to
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("ACD6A69C-31DF-4A26-9E67-4EF142E19EBC"); } }
        protected override System.Drawing.Bitmap Icon { get => Properties.Resources.vgg; }
    }
}
