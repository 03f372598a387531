/*
 * Builds a Pset_SpaceThermalRequirements property set for one or more spaces in a Grasshopper
 * component. The first connected space constructs the set, and each of the eighteen optional
 * temperature, humidity, heating, ventilation and air-conditioning inputs that is supplied sets
 * one property. Further spaces are then related to the same set. As in the other property-set
 * components, the step ids of the set, its values and its first occurrence relationship go to
 * setData with the space's database before the wrapped set is output.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_SpaceThermalRequirements : ggGuidCompIFC
    {
        /// <summary>
        /// Primary exposure places this component in the top section of its ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public ggCreateIFCPset_SpaceThermalRequirements() : base("ggCreateIFCPset_SpaceThermalRequirements", "Pset_SpaceThermalRequirements",
            "Create IFC Property Set: Pset_SpaceThermalRequirements (space)", CategoryIFC.ggAddPset, "Thermal Requirements")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Spaces are read as a list so that one property set can be shared by several spaces;
            // this is the only required input.
            int index = pManager.AddGeometryParameter("Space", "Space", "GH_IFCSpace or GH_IFCSpace to assign property set", GH_ParamAccess.list);
            index = pManager.AddNumberParameter("SpaceTemperature", "SpaceTemperature", "Space temperature expected for control of unit or system", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("SpaceTemperatureMax", "SpaceTemperatureMax", "", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("SpaceTemperatureMin", "SpaceTemperatureMin", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceTemperatureSummerMax", "SpaceTemperatureSummerMax", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceTemperatureSummerMin", "SpaceTemperatureSummerMin", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceTemperatureWinterMax", "SpaceTemperatureWinterMax", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceTemperatureWinterMin", "SpaceTemperatureWinterMin", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceHumidity", "SpaceHumidity", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceHumidityMax", "SpaceHumidityMax", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceHumidityMin", "SpaceHumidityMin", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceHumiditySummer", "SpaceHumiditySummer", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpaceHumidityWinter", "SpaceHumidityWinter", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("DiscontinuedHeating", "DiscontinuedHeating", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("NaturalVentilation", "NaturalVentilation", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("NaturalVentilationRate", "NaturalVentilationRate", "", GH_ParamAccess.item);
            pManager.AddNumberParameter("MechanicalVentilationRate", "MechanicalVentilationRate", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AirConditioning", "AirConditioning", "", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AirConditioningCentral", "AirConditioningCentral", "", GH_ParamAccess.item);

            // Inputs 1 to 18 are all optional, so an unconnected input makes GetData return false
            // and its property is never written.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional 
                = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = pManager[14].Optional = pManager[15].Optional = pManager[16].Optional = pManager[17].Optional = pManager[18].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcPropertySet", "IfcPropertySet", "GH IFC Property Set with contents of Pset_SpaceThermalRequirements", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCSpace> spaces = new List<GH_IFCSpace>();
                // Nothing is output when the space list cannot be read or is empty.
                if (DA.GetDataList<GH_IFCSpace>(0, spaces))
                {
                    if (spaces.Count > 0)
                    {
                        // Only the first space constructs the set; the others are attached after
                        // the ids are collected.
                        IfcSpace space = (spaces.First() as GH_IFCSpace).Value as IfcSpace;
                        Pset_SpaceThermalRequirements pset = new Pset_SpaceThermalRequirements(space);
   
                        // dT serves all seven temperature inputs and dH all five humidity inputs.
                        // Reusing them is harmless because each is read only right after a
                        // successful GetData has overwritten it.
                        double dT = 0, dH = 0, dNV = 0, dMV = 0;
                        bool bDH = false, bNV = false, bAC = false, bAirCent = false;
                        // Each supplied value is written as given, including 0, and no range or
                        // ordering is checked, so a maximum below its minimum is stored unchanged.
                        if (DA.GetData<double>(1, ref dT))
                            pset.SpaceTemperature = dT;
                        if (DA.GetData<double>(2, ref dT))
                            pset.SpaceTemperatureMax = dT;
                        if (DA.GetData<double>(3, ref dT))
                            pset.SpaceTemperatureMin = dT;
                        if (DA.GetData<double>(4, ref dT))
                            pset.SpaceTemperatureSummerMax = dT;
                        if (DA.GetData<double>(5, ref dT))
                            pset.SpaceTemperatureSummerMin = dT;
                        if (DA.GetData<double>(6, ref dT))
                            pset.SpaceTemperatureWinterMax = dT;
                        if (DA.GetData<double>(7, ref dT))
                            pset.SpaceTemperatureWinterMin = dT;
                        if (DA.GetData<double>(8, ref dH))
                            pset.SpaceHumidity = dH;
                        if (DA.GetData<double>(9, ref dH))
                            pset.SpaceHumidityMax = dH;
                        if (DA.GetData<double>(10, ref dH))
                            pset.SpaceHumidityMin = dH;
                        if (DA.GetData<double>(11, ref dH))
                            pset.SpaceHumiditySummer = dH;
                        if (DA.GetData<double>(12, ref dH))
                            pset.SpaceHumidityWinter = dH;
                        // Booleans follow the same rule: a connected false is written as false,
                        // while an unconnected input leaves the property unset.
                        if (DA.GetData<bool>(13, ref bDH))
                            pset.DiscontinuedHeating = bDH;
                        if (DA.GetData<bool>(14, ref bNV))
                            pset.NaturalVentilation = bNV;
                        if (DA.GetData<double>(15, ref dNV))
                            pset.NaturalVentilationRate = dNV;
                        if (DA.GetData<double>(16, ref dMV))
                            pset.MechanicalVentilationRate = dMV;
                        if (DA.GetData<bool>(17, ref bAC))
                            pset.AirConditioning = bAC;
                        if (DA.GetData<bool>(18, ref bAirCent))
                            pset.AirConditioningCentral = bAirCent;

                        // The ids are taken before the remaining spaces are related, so they
                        // reflect the set with its first space only.
                        List<int> ids = new List<int>();
                        ids.Add(pset.StepId); ids.AddRange(pset.HasProperties.Values.Select(x => x.StepId)); ids.Add(pset.DefinesOccurrence.First().StepId);
                        if(spaces.Count > 1)
                        {
                            // Each additional space is related to this same set instead of
                            // receiving its own copy.
                            foreach(GH_IFCSpace spacegh in spaces.Skip(1))
                                pset.RelateObjectDefinition(spacegh.Value as IfcSpace);
                        }
                        setData(space.Database, ids);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPset_SpaceThermalRequirements Exception:\n" + ex.Message + ex.StackTrace); }
        }
        /// <summary>
        /// Fixed GUID by which saved definitions find this component; it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("30acb9eb-b910-4765-8326-6be2a7c1d436"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggCreateIFCPset_SlabCommon; } }
    }
}
