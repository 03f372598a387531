/*
 * Two Grasshopper components that build an IfcPile from a host product, an IfcPileType, a line and
 * a direction vector, then wrap the pile for output. Both pass the representation index list to
 * setData against the shared belvaFenPriority database. The visible component takes Name and
 * Description as optional text inputs. The hidden one instead takes an optional attribute bundle
 * and copies its GlobalId, Name, Description, Tag and ObjectType onto the pile. Both call the base
 * SolveInstance first and give no output unless host, type and line are all supplied.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPileStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCPileStandardCase() : base("An IfcPileStandardCase", "PileStandardCase", "Create a Pile", ggGHSubClass.IfcBuildingElement, "Ggh IFC " + ggGHSubClass.IfcBuildingElement) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Input order fixes the indices read in SolveInstance: 0 host, 1 type, 2 line, 3
        /// direction, 4 name, 5 description. Inserting a parameter shifts every index after it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iParam = pManager.AddGeometryParameter("Host", "H", "IfcProduct or Model to host element in: Project, Site, Building preferred.", GH_ParamAccess.item);
            int iType = pManager.AddGenericParameter("Type", "T", "IfcPileType", GH_ParamAccess.item);
            pManager.AddLineParameter("Points", "P", "Line defining start and end location of End Point of Pile", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "D", "Pile Direction, typically Down", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            // Only name and description may be left empty. A missing host, type or line makes the
            // matching GetData fail, and the solve ends with no output.
            pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcPileStandardCase", "PileStandardCase", "IfcPileStandardCase", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before any input is read, including on solves that end without
            // output.
            base.SolveInstance(DA);
            GH_IFCProduct goo = null;
            if (DA.GetData(0, ref goo))
            {
                GH_IFCPileType elementType = null;
                if (DA.GetData(1, ref elementType))
                {
                    GH_Line pt = null;
                    if (DA.GetData(2, ref pt))
                    {
                        Line ln = pt.Value;
                        Vector3d vec = Vector3d.Unset;
                        // The result of this GetData is not checked, so the direction stays
                        // Vector3d.Unset if the input yields nothing, and the IfcPile constructor
                        // then receives Unset.
                        DA.GetData(3, ref vec);
                        // indexRep starts empty. The same list instance goes to the IfcPile
                        // constructor and then to setData, so whatever the constructor adds is
                        // what setData receives.
                        List<int> indexRep = new List<int>();
                        IfcPile element = new IfcPile((IfcProduct)goo.Value, (IfcPileType)elementType.Value, ln, vec, indexRep);
                        if (element != null)
                        {
                            element.Guid = getGuid("");
                            string name = ""; string desc = "";
                            // Name and description are overwritten only when supplied; otherwise
                            // the pile keeps the values the constructor gave it.
                            if (DA.GetData(4, ref name))
                                element.Name = name;
                            if (DA.GetData(5, ref desc))
                                element.Description = desc;
                            GH_IFCPile wrapElem = new GH_IFCPile(element);
                            // setData runs before SetData, so the index list reaches the shared
                            // database before the wrapped pile reaches the output.
                            setData(belvaFenPriority.Instance.Database, indexRep);
                            DA.SetData(0, wrapElem);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid. It differs from
        /// the hidden variant's, so both can exist side by side.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ID.COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHG); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcPile_16; } }
    }
    public class ggCreateIFCPileStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCPileStandardCase_OBSOLETE() : base("An IfcPileStandardCase", "PileStandardCase", "Create a Pile", ggGHSubClass.IfcBuildingElement, "Ggh IFC " + ggGHSubClass.IfcBuildingElement) { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it still load through its own ComponentGuid.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iParam = pManager.AddGeometryParameter("Host", "H", "IfcProduct or Model to host element in: Project, Site, Building preferred.", GH_ParamAccess.item);
            // Attributes sits at index 1, so type, line and direction are read at 2, 3 and 4 here,
            // one higher than in the visible component.
            int paramIndex = pManager.AddGenericParameter("Attributes", "A", "Define additional attributes using 'Set Ifc Element Attributes'", GH_ParamAccess.item);
            int iType = pManager.AddGenericParameter("Type", "T", "IfcPileType", GH_ParamAccess.item);
            pManager.AddLineParameter("Points", "P", "Line defining start and end location of End Point of Pile", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "D", "Pile Direction, typically Down", GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcPileStandardCase", "PileStandardCase", "IfcPileStandardCase", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct goo = null;
            if (DA.GetData(0, ref goo))
            {
                GH_IFCElemParams parameterWrapper = new GH_IFCElemParams();
                // With no Attributes input the default wrapper is kept and only its Guid is set
                // through getGuid. A supplied wrapper replaces it and is used as given.
                if (!DA.GetData(1, ref parameterWrapper))
                    parameterWrapper.Value.Guid = getGuid("");
                GH_IFCPileType elementType = null;
                if (DA.GetData(2, ref elementType))
                {
                    GH_Line pt = null;
                    if (DA.GetData(3, ref pt))
                    {
                        Line ln = pt.Value;
                        Vector3d vec = Vector3d.Unset;
                        DA.GetData(4, ref vec);
                        List<int> indexRep = new List<int>();
                        // The object initializer runs after the constructor, so the five wrapper
                        // values override whatever the constructor set.
                        IfcPile element = new IfcPile((IfcProduct)goo.Value, (IfcPileType)elementType.Value, ln, vec, indexRep)
                        { GlobalId = parameterWrapper.Value.GlobalId, Name = parameterWrapper.Value.Name, Description = parameterWrapper.Value.Description, Tag = parameterWrapper.Value.Tag, ObjectType = parameterWrapper.Value.ObjectType };
                        if (element != null)
                        {
                            // The pile is wrapped as GH_IFCBuildingElement here, not as GH_IFCPile
                            // as in the visible component.
                            GH_IFCBuildingElement wrapElem = new GH_IFCBuildingElement(element);
                            setData(belvaFenPriority.Instance.Database, indexRep);
                            DA.SetData(0, wrapElem);
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(ID.COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASET); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcPile_16; } }
    }
}
