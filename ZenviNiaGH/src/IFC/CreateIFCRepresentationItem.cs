/*
 * Two components assemble an IfcSectionedSolidHorizontal from an IFC directrix curve, a list of
 * profile definitions and a list of positions along that curve, working only on the first solve
 * iteration. The first takes IfcAxis2PlacementLinear positions; the second takes
 * IfcPointByDistanceExpression positions plus an optional HorizontalLengths flag passed to the
 * solid. Both require at least one profile and at least as many positions as profiles. When there
 * are more positions, both pad the profile list by repeating its last profile until the counts
 * match. The finished solid is handed to setData and output as a geometric representation item.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using ZenviNia.Geometry;

namespace ZenviNia.GH.IFC
{
    #region CreateIFCSectionedSolidHorizontal
    public class ggCreateIFCSectionedSolidHorizontal : ggGHComp
    {
        public ggCreateIFCSectionedSolidHorizontal() : base(valroLixEntity.GeometryShape, "IfcSectionedSolidHorizontal", "SectionedSolidHorizontal", valroLixEntity.Category, valroLixEntity.Tab2) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Declared as a geometry parameter, but SolveInstance reads it as GH_IFCCurve and uses
            // its value as IfcCurve.
            int index = pManager.AddGeometryParameter("Directrix", "CC", "Curve used for sweep", GH_ParamAccess.item);
            index = pManager.AddGeometryParameter("CrossSections", "CrossSections", "List of IfcProfileDef", GH_ParamAccess.list);
            index = pManager.AddGenericParameter("CrossSectionPositions", "CrossSectionPositions", "List of IfcAxis2PlacementLinear, must be of equal or greater length than profiles", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcSolidModel", "IfcSolidModel", "Alias IfcCsgSolid", GH_ParamAccess.item); }
        static Guid ggGuid = new Guid("98e74228-fa18-463c-aeb8-2e4dde3ac707");
        public override Guid ComponentGuid { get { return ggGuid; } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcB3Curve; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                GH_IFCCurve directrix = null;
                if(DA.GetData(0, ref directrix))
                {
                    List<GH_IFCProfileDef> profiles = new List<GH_IFCProfileDef>();
                    List<GH_IFCAxis2PlacementLinear> axis2PlacementLinears = new List<GH_IFCAxis2PlacementLinear>();
                    if (DA.GetDataList(1, profiles) && DA.GetDataList(2, axis2PlacementLinears))
                    {
                        // ConvertAll with "as" yields null for any value of another type; these
                        // lists are not filtered for nulls.
                        List<IfcAxis2PlacementLinear> placements = axis2PlacementLinears.ConvertAll(x => x.Value as IfcAxis2PlacementLinear);
                        List<IfcProfileDef> crossSections = profiles.ConvertAll(x => x.Value as IfcProfileDef);
                        // This check runs before the empty checks, so 3 profiles with 0 positions
                        // reports this message, not the empty-list one.
                        if(crossSections.Count > placements.Count)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of Cross Section Positions cannot be less than cross sections");
                            return;
                        }
                        if (crossSections.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of cross sections is empty");
                            return;
                        }
                        if (placements.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of cross section positions is empty");
                            return;
                        }
                        // Example: profiles A,B and 5 placements append 3 references to B, giving
                        // A,B,B,B,B, one profile per placement.
                        if(placements.Count > crossSections.Count)
                            crossSections.AddRange(Enumerable.Repeat<IfcProfileDef>(crossSections.Last(), placements.Count - crossSections.Count));
                        IfcSectionedSolidHorizontal ss = new IfcSectionedSolidHorizontal(directrix.Value as IfcCurve, crossSections, placements);
                        GH_IFCGeometricRepresentationItem gh = new GH_IFCGeometricRepresentationItem(ss);
                        // setData here takes the solid itself instead of a database and id list.
                        setData(ss);
                        DA.SetData(0, gh);
                    }
                }
            }
            else
                base.SolveInstance(DA);
        }
    }
    #endregion

    #region CreateIFCSectionedSolidHorizontal_OBSOLETE
    public class ggCreateIFCSectionedSolidHorizontal_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// The trailing asterisk keeps this component's names distinct from the current
        /// IfcSectionedSolidHorizontal component.
        /// </summary>
        public ggCreateIFCSectionedSolidHorizontal_OBSOLETE() : base(valroLixEntity.GeometryShape, "IfcSectionedSolidHorizontal*", "SectionedSolidHorizontal*", valroLixEntity.Category, valroLixEntity.Tab2) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Directrix", "CC", "Curve used for sweep", GH_ParamAccess.item);
            index = pManager.AddGeometryParameter("CrossSections", "CrossSections", "List of IfcProfileDef", GH_ParamAccess.list);
            index = pManager.AddGenericParameter("CrossSectionPositions", "CrossSectionPositions", "List of IfcPointByDistanceExpression, must be of equal or greater length than profiles", GH_ParamAccess.list);
            // Optional flag defaulting to false; it is passed to the solid constructor unchanged.
            index = pManager.AddBooleanParameter("HorizontalLengths", "HorizontalLengths", "Boolean Modifier defines using horizontal lengths", GH_ParamAccess.item, false);
            pManager[index].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcSolidModel", "IfcSolidModel", "Alias IfcCsgSolid", GH_ParamAccess.item); }
        static Guid ggGuid = new Guid("ea03c180-f17c-401b-a8f8-e4b954d61ef8");
        public override Guid ComponentGuid { get { return ggGuid; } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcB3Curve; } }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                GH_IFCCurve directrix = null;
                if (DA.GetData(0, ref directrix))
                {
                    List<GH_IFCProfileDef> profiles = new List<GH_IFCProfileDef>();
                    List<GH_IFCPointByDistanceExpression> pbds = new List<GH_IFCPointByDistanceExpression>();
                    bool horizontal = false;
                    if (DA.GetDataList(1, profiles) && DA.GetDataList(2, pbds))
                    {
                        // If the optional input yields no value, the flag stays false.
                        if (!DA.GetData(3, ref horizontal))
                            horizontal = false;
                        List<IfcPointByDistanceExpression> exps = pbds.ConvertAll(x => x.Value as IfcPointByDistanceExpression);
                        List<IfcProfileDef> crossSections = profiles.ConvertAll(x => x.Value as IfcProfileDef);
                        // Same count rules and padding as the placement-based component, applied
                        // to distance expressions.
                        if (crossSections.Count > exps.Count)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of Cross Section Positions cannot be less than cross sections");
                            return;
                        }
                        if (crossSections.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of cross sections is empty");
                            return;
                        }
                        if (exps.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List of cross section positions is empty");
                            return;
                        }
                        if (exps.Count > crossSections.Count)
                            crossSections.AddRange(Enumerable.Repeat<IfcProfileDef>(crossSections.Last(), exps.Count - crossSections.Count));
                        // This constructor overload takes the distance expressions and the
                        // HorizontalLengths flag.
                        IfcSectionedSolidHorizontal ss = new IfcSectionedSolidHorizontal(directrix.Value as IfcCurve, crossSections, exps, horizontal);
                        GH_IFCGeometricRepresentationItem gh = new GH_IFCGeometricRepresentationItem(ss);
                        setData(ss);
                        DA.SetData(0, gh);
                    }
                }
            }
            else
                base.SolveInstance(DA);
        }
    }
    #endregion
}
