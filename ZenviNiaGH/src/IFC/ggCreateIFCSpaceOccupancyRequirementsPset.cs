/*
 * Builds an IFC property set that describes how a space is occupied, from optional Grasshopper
 * inputs. SolveInstance reads up to seven values and wraps each supplied one as a typed
 * IfcPropertySingleValue in the shared database. Every property is given the same assignment list,
 * and that list then goes to the property set, to setData and finally to the output, so all
 * properties must be created before the set is built. A unit input scales the one area-valued
 * property, and if no value is supplied nothing is written to the output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSpaceOccupancyRequirementsPset : ggGHComp
    {
        public ggCreateIFCSpaceOccupancyRequirementsPset() : base(ggGHConstants.NamePrefix + "c59927b7-f4cc-4b30-9a19-717bfb586c7f", "IFCSpaceOccupancyRequirementsPset", "Create IfcSpaceOccupancyRequirements (Enterprise)", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("FEMALE", "FEMALE", "FEMALE", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MALE", "MALE", "MALE", GH_ParamAccess.item);
            pManager.AddNumberParameter("MaximumPersonAccessFrequency", "MaximumPersonAccessFrequency", "MaximumPersonAccessFrequency", GH_ParamAccess.item);
            pManager.AddNumberParameter("MaximumPersonAccessRatio", "MaximumPersonAccessRatio", "MaximumPersonAccessRatio", GH_ParamAccess.item);
            pManager.AddNumberParameter("MaximumPersonSeats", "MaximumPersonSeats", "MaximumPersonSeats", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsOutdoor", "IsOutdoor", "IsOutdoor", GH_ParamAccess.item);
            ParameterAreaUnit auArea = new ParameterAreaUnit();
            // The unit parameter carries a persistent integer 0, so the GetData call at index 7
            // still has a value when nothing is connected; SolveInstance casts that integer to
            // Units.Area.
            auArea.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(0));
            ggGHBasic.AddNamedValues(auArea, Enum.GetNames(typeof(Units.Area)));
            pManager.AddParameter(auArea, "AreaPerPerson", "AreaPerPerson", "AreaPerPerson", GH_ParamAccess.item);
            // Only indices 0–6 are made optional, so each property input may be left unconnected;
            // the unit input at index 7 relies on its persistent default instead.
            for (int i = 0; i < 7; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pset", "Pset", "Pset", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String ghName = null;
            GH_Integer ghFemale = null, ghMale = null;
            GH_Number ghMaxPersonAccessFrequency = null, ghMaxPersonAccessRatio = null, ghMaxPersonSeats = null;
            GH_Boolean ghIsOutdoor = null;
            // When an optional input has no data, GetData returns false and leaves the reference
            // null, and the null checks below use that to skip the property.
            DA.GetData(0, ref ghName);
            DA.GetData(1, ref ghFemale);
            DA.GetData(2, ref ghMale);
            DA.GetData(3, ref ghMaxPersonAccessFrequency);
            DA.GetData(4, ref ghMaxPersonAccessRatio);
            DA.GetData(5, ref ghMaxPersonSeats);
            DA.GetData(6, ref ghIsOutdoor);
            Units.Area unitArea = Units.Area.m2;
            int iInd = 0;
            // If the unit cannot be read, the solve ends here and no Pset is emitted, even when
            // other values were supplied.
            if (!DA.GetData<int>(7, ref iInd))
                return;
            try
            {
                unitArea = (Units.Area)iInd;
            }
            catch (Exception) { }
            // dArea stays 1 for m2, so a ratio input of 2.5 is stored as 2.5; any other unit
            // replaces it with the factor from Units.getAreaUnitFactor.
            double dArea = 1;
            if (unitArea != Units.Area.m2)
                dArea = Units.getAreaUnitFactor(unitArea);
            List<int> lstAssignments = new List<int>();
            List<IfcProperty> lstProperties = new List<IfcProperty>();
            if (ghName != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Name", new IfcLabel(ghName.Value), lstAssignments));
            if (ghFemale != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FEMALE", new IfcCountMeasure(ghFemale.Value), lstAssignments));
            if (ghMale != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MALE", new IfcCountMeasure(ghMale.Value), lstAssignments));
            if (ghMaxPersonAccessFrequency != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaximumPersonAccessFrequency", new IfcTimeMeasure(ghMaxPersonAccessFrequency.Value), lstAssignments));
            // Only this property is multiplied by dArea; every other value is stored exactly as it
            // was entered.
            if (ghMaxPersonAccessRatio != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaximumPersonAccessRatio", new IfcAreaMeasure(ghMaxPersonAccessRatio.Value * dArea), lstAssignments));
            // MaximumPersonSeats comes from a number input, so a double is passed to
            // IfcCountMeasure.
            if (ghMaxPersonSeats != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaximumPersonSeats", new IfcCountMeasure(ghMaxPersonSeats.Value), lstAssignments));
            if (ghIsOutdoor != null)
                lstProperties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsOutdoor", new IfcBoolean(ghIsOutdoor.Value), lstAssignments));
            // With no property supplied, SetData is never called and the output stays empty for
            // this solution.
            if (lstProperties.Count > 0)
            {
                GH_IFCPropertySet ghPset = new GH_IFCPropertySet(new IfcPropertySet("38375ea2-e0f2-4458-9db9-3e78b60615d3", lstProperties, lstAssignments));
                // setData receives the assignment list only after the set exists, so it sees the
                // entries added by every property constructor and by the set.
                setData(belvaFenPriority.Instance.Database, lstAssignments);
                DA.SetData(0, ghPset);
            }
        }
        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved instances to the component, so changing
        /// it would break existing definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e3428688-4942-47dd-bb67-50a6119915eb");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
}
