/*
 * Collects up to seven optional values into a single property set for plates and outputs it
 * wrapped as a GH_IFCPropertySet. SolveInstance reads each input into a nullable holder. For every
 * supplied value it creates an IfcPropertySingleValue against the shared database, wrapping
 * strings, booleans and the number in the IFC value type chosen for each. Every property
 * constructor, the IfcPropertySet constructor and the final setData call share one entityList.
 * When no input is supplied, nothing is created and the output stays unset.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPlateCommonPset : ggGHComp
    {
        public ggCreateIFCPlateCommonPset() : base(ao.bla + awn.uzl(240951), awn.uzl(241103), awn.uzl(241108), ao.bkx, ao.blc + awn.uzl(241139)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(awn.uzl(241036), awn.uzl(241042), awn.uzl(241040), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddTextParameter(awn.uzl(240775), awn.uzl(240782), awn.uzl(240780), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddBooleanParameter(awn.uzl(241240), awn.uzl(241268), awn.uzl(241182), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddBooleanParameter(awn.uzl(241322), awn.uzl(236240), awn.uzl(236254), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddTextParameter(awn.uzl(236221), awn.uzl(234858), awn.uzl(234856), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddTextParameter(awn.uzl(234588), awn.uzl(234508), awn.uzl(234522), GH_ParamAccess.item);// OPT PARAMETERS
            pManager.AddNumberParameter(awn.uzl(231400), awn.uzl(231301), awn.uzl(230925), GH_ParamAccess.item);// OPT PARAMETERS
            
            // All seven inputs are optional, so any subset may be connected.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter(awn.uzl(231074), awn.uzl(294166), awn.uzl(294348), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Each holder starts null so that a missing input can be told apart from a supplied
            // one.
            string name = null;
            string reference = null;
            // The booleans and the number are read as goo wrappers rather than bool or double,
            // which have no unset state. That lets false or 0 count as supplied values.
            GH_Boolean FireResistance = null;
            GH_Boolean IsExternal = null;
            string loadBearing = null;
            string colour = null;
            GH_Number grossArea = null;

            DA.GetData(0, ref name);//OPT PARAMETER 0
            DA.GetData(1, ref reference);//OPT PARAMETER 1
            DA.GetData(2, ref FireResistance);//OPT PARAMETER 2
            DA.GetData(3, ref IsExternal);//OPT PARAMETER 3
            DA.GetData(4, ref loadBearing);//OPT PARAMETER 4
            DA.GetData(5, ref colour);//OPT PARAMETER 5
            DA.GetData(6, ref grossArea);//OPT PARAMETER 6
            // The same list goes to every property constructor, to the set constructor and then to
            // setData, so they all work on one collection.
            List<int> entityList = new List<int>();
            List<IfcProperty> properties = new List<IfcProperty>();
            // Name and reference are wrapped as IfcIdentifier, while the two other text inputs
            // further down are wrapped as IfcLabel.
            if (name != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294376), new IfcIdentifier(name), entityList));
            if (reference != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294278), new IfcIdentifier(reference), entityList));
            // A boolean holder is non-null only when a value arrived. Its Value is the plain bool,
            // so a supplied false still adds a property.
            if (FireResistance != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294273), new IfcBoolean(FireResistance.Value), entityList));
            if (IsExternal != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294292), new IfcBoolean(IsExternal.Value), entityList));
            if (loadBearing != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294296), new IfcLabel(loadBearing), entityList));
            if (colour != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(293970), new IfcLabel(colour), entityList));
            if (grossArea != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, awn.uzl(294895), new IfcThermalTransmittanceMeasure(grossArea.Value), entityList));
            // With no inputs, the properties list is empty and nothing is stored. With, for
            // example, name and colour supplied, the set holds those two properties in input
            // order.
            if (properties.Count > 0)
            {
                var ifcPropertySet = new GH_IFCPropertySet(new IfcPropertySet(awn.uzl(294904), properties, entityList));
                setData(belvaFenPriority.Instance.Database, entityList);
                DA.SetData(0, ifcPropertySet);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(294496)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vdg; } }
    }
}
