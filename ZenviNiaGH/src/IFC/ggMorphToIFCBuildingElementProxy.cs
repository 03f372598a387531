/*
 * Replaces an existing IFC built element with a building element proxy made from it. The proxy is
 * created in the shared database from the input element, and its type relationship is cleared. It
 * then takes the element's place in the model before it is wrapped for the single output.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggMorphToIFCBuildingElementProxy : ggGHComp
    {
        public ggMorphToIFCBuildingElementProxy() : base(ggGHBasic.BUILD_TAB, "Morph To Building Element Proxy", "Proxy", "IFC " + belvaFenPriority.GH_ASSEMBLY_SEVEN + ": BaseIFC", "Profile") { Hidden = true; }

        /// <summary>
        /// Hidden exposure keeps the component off the ribbon tabs.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Building Element", "L", "Building Element", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcPropertySet", "PSET", "IfcPropertySet", GH_ParamAccess.item);
            pManager.AddGenericParameter("Relationship", "R", "Relationship (container) of entity", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "R", "Representation to apply to entity", GH_ParamAccess.item);
            // Only the building element is required, and the other three inputs are optional.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building Element Proxy", "BEP", "Building Element Proxy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCBuildingElement element = null;
            // Without a building element the solve ends and the output stays empty.
            if (!DA.GetData(0, ref element))
                return;
            IfcBuiltElement builtElement = element.Value as IfcBuiltElement;
            IfcBuildingElementProxy proxy = new IfcBuildingElementProxy(belvaFenPriority.Instance.Database, builtElement);
            // Clearing IsTypedBy leaves the proxy without a type relationship.
            proxy.IsTypedBy = null;
            // Stores the proxy in the model under the element's step id, so it replaces the
            // element there and what refers to the element refers to the proxy.
            builtElement.ReplaceDatabase(proxy);
            DA.SetData(0, new GH_IFCBuildingElement(proxy));
        }

        public override System.Guid ComponentGuid { get { return new Guid("4fdf6e07-939d-4cd3-84ce-aa06c542fda9"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._815; } }
    }
}
