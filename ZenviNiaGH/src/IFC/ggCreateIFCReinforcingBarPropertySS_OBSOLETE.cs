/*
 * Builds a reinforcing bar property value from a nominal diameter, an optional cross-section area
 * with its unit, a bar role and a bar surface. The cross section defaults to the area of a circle
 * with the given diameter. An entered area replaces that default only when both the area and the
 * unit are read, and it is divided by the unit's factor first. The role and surface integers are
 * cast to the local enums and then mapped to the IFC enums by member name. The resulting property
 * is created in the global database and output for the bar components.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using static ZenviNia.GH.ggGHBasic;
using static ZenviNia.Ifc.DatabaseIfc;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCReinforcingBarPropertySS_OBSOLETE : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// The member order sets the integer each name stands for in the role input. The names must
        /// match IfcReinforcingBarTypeEnum members for the name-based mapping below to work.
        /// </summary>
        public enum ReinforcingBarTypeEnum
        {
            MAIN,
            SHEAR,
            LIGATURE,
            STUD,
            PUNCHING,
            EDGE,
            RING,
            ANCHORING,
            USERDEFINED,
            NOTDEFINED
        }

        /// <summary>
        /// As with the role, the names must match IfcReinforcingBarSurfaceEnum members, and the
        /// order sets the integer values.
        /// </summary>
        public enum ReinforcingBarSurfaceEnum
        {
            PLAIN,
            TEXTURED,
            NOTDEFINED
        }

        public ggCreateIFCReinforcingBarPropertySS_OBSOLETE()
            : base("CreateIFCReinforcingBarPropertySS_OBSOLETE", "ReinforcingBarPropertySS_OBSOLETE", "Test for creation of an IfcRebar", prireVikVersion.Addendum(), "111.400.130.00") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("NominalDiameter", "NominalDiameter", "NominalDiameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("NominalCrossSectionArea", "NominalCrossSectionArea", "NominalCrossSectionArea", GH_ParamAccess.item);
            ParameterAreaUnit u = new ParameterAreaUnit();
            // The unit input holds m2 as persistent data, so it resolves to square metres when
            // nothing is connected.
            u.PersistentData.Append(new GH_Integer((int)Units.Area.m2));
            u.AddNamedValues(Enum.GetNames(typeof(Units.Area)));
            pManager.AddParameter(u, "AreaUnit", "AU", "AreaUnit", GH_ParamAccess.item);
            ParamIfcReinforcingBarRole pBarRole = new ParamIfcReinforcingBarRole();
            pBarRole.AddNamedValues(Enum.GetNames(typeof(ReinforcingBarTypeEnum)));
            pBarRole.PersistentData.Append(new GH_Integer((int)ReinforcingBarTypeEnum.NOTDEFINED));
            pManager.AddParameter(pBarRole, "BarRole", "BarRole", "Not used typically", GH_ParamAccess.item);
            ParamIfcReinforcingBarSurface pBarSurface = new ParamIfcReinforcingBarSurface();
            pBarSurface.AddNamedValues(Enum.GetNames(typeof(ReinforcingBarSurfaceEnum)));
            pBarSurface.PersistentData.Append(new GH_Integer((int)ReinforcingBarSurfaceEnum.NOTDEFINED));
            pManager.AddParameter(pBarSurface, "BarSurface", "BarSurface", "Not used typically", GH_ParamAccess.item);
            // Only the nominal diameter is required. Area, unit, role and surface are optional,
            // and the last three have persistent defaults.
            pManager[3].Optional = pManager[4].Optional = pManager[2].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCReinforcingBarPropertySS_OBSOLETE", "IFCReinforcingBarPropertySS_OBSOLETE", "IFCReinforcingBarPropertySS_OBSOLETE", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Number nominalDiameter = null;
            if (!DA.GetData(0, ref nominalDiameter))
                return;
            double diameter = nominalDiameter.Value;
            GH_Number crossSection = null;
            // This is the circle area pi·d²/4. For example, a diameter of 0.02 gives pi·0.0004/4 ≈
            // 0.000314.
            double csectionValue = Math.PI * diameter * diameter / 4;
            int type = 0;
            if (DA.GetData(1, ref crossSection))
            {
                Units.Area unit = Units.Area.m2;
                // If the area is supplied but the unit cannot be read, the circle area computed
                // above is kept.
                if (DA.GetData(2, ref type))
                {
                    try
                    {
                        unit = (Units.Area)type;
                    }
                    catch (Exception) { }
                    double unitFactor = 1;
                    // Square metres use a factor of 1. Any other unit divides the entered area by
                    // Units.getAreaUnitFactor.
                    if (unit != Units.Area.m2)
                        unitFactor = Units.getAreaUnitFactor(unit);
                    csectionValue = crossSection.Value / unitFactor;
                }
            }
            IfcReinforcingBarTypeEnum barType = IfcReinforcingBarTypeEnum.NOTDEFINED;
            ReinforcingBarTypeEnum l = ReinforcingBarTypeEnum.NOTDEFINED;
            // The same integer variable is reused for unit, role and surface. A failed read of the
            // role or surface ends the solve with no output.
            if (!DA.GetData<int>(3, ref type))
                return;
            try
            {
                l = (ReinforcingBarTypeEnum)type;
                // The mapping goes through the member name. If no IFC member has that name,
                // TryParse sets barType to the IFC enum's zero value, not to the NOTDEFINED
                // assigned above.
                Enum.TryParse<IfcReinforcingBarTypeEnum>(l.ToString(), out barType);
            }
            catch (Exception) { }
            // The IFC surface starts as PLAIN, while the local surface starts as NOTDEFINED. The
            // parse below overwrites barSurface in either case.
            IfcReinforcingBarSurfaceEnum barSurface = IfcReinforcingBarSurfaceEnum.PLAIN;
            ReinforcingBarSurfaceEnum surface = ReinforcingBarSurfaceEnum.NOTDEFINED;
            if (!DA.GetData<int>(4, ref type))
                return;
            try
            {
                surface = (ReinforcingBarSurfaceEnum)type;
                Enum.TryParse<IfcReinforcingBarSurfaceEnum>(surface.ToString(), out barSurface);
            }
            catch (Exception) { }

            List<int> ids = new List<int>();
            // No material is passed (null).
            IFCReinforcingBarProperty irbp = new IFCReinforcingBarProperty(belvaFenPriority.Instance.Database, diameter, null, csectionValue, barType, barSurface, ids);
            DA.SetData(0, new GH_IFCReinforcingBarProperty(irbp));
        }
        public override Guid ComponentGuid => new Guid("ad98ed42-3e05-489a-8a35-99ced8d77c57");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfh;
    }
}
