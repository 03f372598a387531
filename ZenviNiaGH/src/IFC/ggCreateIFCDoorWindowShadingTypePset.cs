/*
 * Builds a Pset_DoorWindowShadingType property set from four optional numeric inputs, following
 * the same pattern as the glazing component. SolveInstance reads the inputs by registration
 * position and turns each supplied value into one single-value property in the belvaFenPriority
 * database. When at least one property exists, it wraps them in a set, passes the shared ids list
 * to setData and outputs the set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Rhino;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDoorWindowShadingTypePset : ggCreateIFCElementGeneric
    {
        public ggCreateIFCDoorWindowShadingTypePset() : base(ComponentStrings.NamePrefix + "c4097a73", "ifc shading pset", "Create IfcDoorWindowShadingTypePSet", ComponentStrings.Category, ComponentStrings.HelpUrlPrefix + "create-shadingpset") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddNumberParameter("Operability Percentage", "OperabilityPercentage", "Percentage of the shading device that can be operated", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Max Slats Angle", "MaxSlatsAngle", "Maximum angle by which the shading device slats can tilt", GH_ParamAccess.item);
            pManager.AddNumberParameter("Material Reflection Percentage", "MaterialReflectionPercentage", "Reflection percentage of the material the shading device is made of", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Solar Transmittance", "SolarTransmittance", "Ratio of solar radiation that passes through the blind on its way through the window", GH_ParamAccess.item);
            // index ends at 3, the position of Solar Transmittance, so this loop marks all four
            // inputs 0 through 3 optional.
            for (int i = 0; i <= index; i++) { pManager[i].Optional = true; }
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pset(s)", "Pset(s)", "Associated Property Set(s)", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Number _operabilityPercentage = null, _maxSlatsAngle = null, _materialReflectionPercentage = null, _solarTransmittance = null;
            // Positions 0 to 3 mirror the registration order; an input left empty keeps its holder
            // null and is skipped below.
            DA.GetData(0, ref _operabilityPercentage); DA.GetData(1, ref _maxSlatsAngle); DA.GetData(2, ref _materialReflectionPercentage); DA.GetData(3, ref _solarTransmittance);
            List<IfcProperty> properties = new List<IfcProperty>();
            List<int> ids = new List<int>();
            // The percentage and ratio inputs are wrapped as IfcNormalisedRatioMeasure with the
            // number passed as given, so an entry of 40 is not rescaled to 0.4 here.
            if (_operabilityPercentage != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "OperabilityPercentage", new IfcNormalisedRatioMeasure(_operabilityPercentage.Value), ids));
            // The slat angle is stored as IfcPlaneAngleMeasure without any degree or radian
            // conversion.
            if (_maxSlatsAngle != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaxSlatsAngle", new IfcPlaneAngleMeasure(_maxSlatsAngle.Value), ids));
            if (_materialReflectionPercentage != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MaterialReflectionPercentage", new IfcNormalisedRatioMeasure(_materialReflectionPercentage.Value), ids));
            if (_solarTransmittance != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SolarTransmittance", new IfcNormalisedRatioMeasure(_solarTransmittance.Value), ids));
            // With no supplied input nothing is built, setData is skipped and the output stays
            // empty.
            if (properties.Count > 0)
            {
                GH_IFCPropertySet set = new GH_IFCPropertySet(new IfcPropertySet("Pset_DoorWindowShadingType", properties, ids));
                // Called after the properties and the set were created with the same ids list.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, set);
            }
        }
        /// <summary>
        /// Fixed GUID that saved definitions use to locate this component; it must stay unchanged
        /// for existing files to load it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("76cf38a4-6fd9-43be-bd9e-e7fb4f1b8a9f"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.PropertySetIcon; } }
    }
}
