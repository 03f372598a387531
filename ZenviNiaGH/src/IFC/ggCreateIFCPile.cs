/*
 * Builds an IfcPile from a representation item inside a spatial element, with an optional name,
 * pile type and construction type, and outputs it as a GH_IFCBuildingElement. Each of the two type
 * inputs delivers an integer that is cast to a local enum and then matched by name to the
 * corresponding Ifc enum, defaulting to NOTDEFINED when the input is empty. The placement follows
 * the container: none when its placement lies in the XY plane, otherwise a new one at the origin.
 * The pile is registered with the spatial element, its step ids are passed to setData, and then it
 * is output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPile : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Member order sets the integer meaning of input 4, e.g. 3 is DRIVEN and 8 is NOTDEFINED.
        /// </summary>
        public enum PileConstructionEnum { BORED, CAST_IN_PLACE, COMPOSITE, DRIVEN, JETGROUTING, PRECAST_CONCRETE, PREFAB_STEEL, USERDEFINED, NOTDEFINED }
        /// <summary>
        /// Member order sets the integer meaning of input 3, e.g. 1 is FRICTION and 4 is
        /// NOTDEFINED.
        /// </summary>
        public enum PileTypeEnum { COHESION, FRICTION, SUPPORT, USERDEFINED, NOTDEFINED }
        public ggCreateIFCPile() : base(ZenviNia.Properties.Resources.NamePrefix + "Pile", "Pile","Create IFC Pile",ZenviNia.Properties.Resources.ShortCode, ZenviNia.Properties.Resources.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int mesh = pManager.AddGeometryParameter("Pile Representation", "R", "Representation for IfcPile", GH_ParamAccess.item);
            int elementType = pManager.AddTextParameter("Pile Name", "PileName", "Custom name of Pile", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Location", "L", "Spatial structure element containing the pile", GH_ParamAccess.item);
            ParamIfcPileType mParamTyoe = new ParamIfcPileType();
            // The input offers the PileTypeEnum member names; SolveInstance reads it as an integer
            // index into that enum.
            ggGHBasic.AddNamedValues(mParamTyoe, Enum.GetNames(typeof(PileTypeEnum)));
            pManager.AddParameter(mParamTyoe, "PileType", "PileType", "PileType", GH_ParamAccess.item);
            ParamIfcPileConstruction mParamConstruction = new ParamIfcPileConstruction();
            // The construction input lists PileConstructionEnum names and is read as input 4.
            ggGHBasic.AddNamedValues(mParamConstruction, Enum.GetNames(typeof(PileConstructionEnum)));
            pManager.AddParameter(mParamConstruction, "PileConstruction", "PileType", "PileConstruction", GH_ParamAccess.item);
            // Makes both type inputs and the name optional; the representation and the location
            // stay required.
            pManager[pManager.ParamCount - 2].Optional = pManager[pManager.ParamCount - 1].Optional = pManager[elementType].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Pile", "Pile", "Pile", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ric = null;
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ric))
                return;
            GH_String strName = new GH_String("");
            // When no name is connected, strName keeps its empty default and the pile's Name is
            // empty.
            DA.GetData<GH_String>(1, ref strName);
            GH_IFCSpatialStructureElement spatial = null;
            if (!DA.GetData<GH_IFCSpatialStructureElement>(2, ref spatial))
                return;
            // Both pile-type values start at NOTDEFINED, which the pile keeps when input 3 holds
            // nothing.
            IfcPileTypeEnum ePile = IfcPileTypeEnum.NOTDEFINED;
            PileTypeEnum ePileType = PileTypeEnum.NOTDEFINED;
            int dataType = 0;
            if (DA.GetData(3, ref dataType))
            {
                try
                {
                    ePileType = (PileTypeEnum)dataType;
                    // The integer goes to the Ifc enum through its member name: 2 gives SUPPORT,
                    // then "SUPPORT" is parsed into IfcPileTypeEnum. The TryParse result is
                    // discarded.
                    _ = Enum.TryParse(ePileType.ToString(), out ePile);
                }
                catch (Exception) { }
            }
            IfcPileConstructionEnum ePileConstruct = IfcPileConstructionEnum.NOTDEFINED;
            PileConstructionEnum ePileConstructType = PileConstructionEnum.NOTDEFINED;
            // dataType is reused here; it is only read inside the block, after GetData has
            // succeeded, so a value left over from input 3 is never used. When input 4 is empty,
            // ePileConstruct stays NOTDEFINED.
            if (DA.GetData(4, ref dataType))
            {
                try
                {
                    ePileConstructType = (PileConstructionEnum)dataType;
                    // As with the pile type, 3 casts to DRIVEN and that name is parsed into
                    // IfcPileConstructionEnum.
                    _ = Enum.TryParse(ePileConstructType.ToString(), out ePileConstruct);
                }
                catch (Exception) { }
            }
            List<int> lstItems = new List<int>();
            IfcProduct product = spatial.Value as IfcProduct;
            // The placement is omitted when the container's placement lies in the XY plane within
            // tolerance; otherwise a local placement at 0,0,0 is created.
            IfcObjectPlacement oph = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            // The construction type is assigned through the mConstructionType field alongside
            // PredefinedType.
            IfcPile pile = new IfcPile(product, oph, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ric.Value, lstItems)) { Guid = getGuid(""), Name = strName.Value, PredefinedType = ePile, mConstructionType = ePileConstruct };
            lstItems.Add(pile.StepId);
            GH_IFCBuildingElement element = new GH_IFCBuildingElement(pile);
            // The pile is added to the spatial element before setData receives the step ids.
            spatial.AddElement(element);
            setData(belvaFenPriority.Instance.Database, lstItems);
            DA.SetData(0, element);
        }

        /// <summary>
        /// Grasshopper identifies saved instances of the component by this value, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("2a173246-7d03-48e9-9318-9ed1b28dbede"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Pile;
            }
        }
    }
}
