/*
 * Collects up to eight optional beam values from the Grasshopper inputs and packs the supplied
 * ones into an IFC property set named Pset_BeamCommon. Each value read in SolveInstance becomes
 * one IfcPropertySingleValue in the shared model database held by belvaFenPriority.Instance,
 * wrapped in the IFC measure type that fits it. Any input left empty is skipped. The step ids
 * gathered in a list are passed to setData with that database before the wrapped set goes to the
 * single output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBeamCommonPset : ggGHComp
    {
        public ggCreateIFCBeamCommonPset() : base(ggGHBasic.BUILD_TAB, "Common Pset Beam", "Pset Beam", "IFC " + belvaFenPriority.GH_ASSEMBLY_SEVEN + ": BaseIFC", "Structural Beam Common Pset") { }
        /// <summary>
        /// The flags are combined, so the component sits in the secondary group and is also marked
        /// obscure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Status", "S", "Current status of the item in the construction or manufacturing process.", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Span", "H", "Span", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Slope", "S", "Slope.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Supporting", "S", "Supporting", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thermal Transmittance", "TT", "Thermal Transmittance", GH_ParamAccess.item);
            pManager.AddBooleanParameter("LoadBearing", "L", "Load bearing flag: True, if this building element is designed to bear a load.", GH_ParamAccess.item);
            pManager.AddTextParameter("Reference", "R", "Reference", GH_ParamAccess.item);
            // Every input is optional. An input with no data leaves its matching GH_ variable null
            // in SolveInstance, and that property is then left out of the set.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcPropertySet", "PS", "IFC Beam commonn PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String sstatus = null, sref = null;
            GH_Boolean lb = null, sup = null;
            // iw holds the Thermal Transmittance input at index 5.
            GH_Number isp = null, ih = null, islo = null, iw = null;
            DA.GetData(0, ref sstatus);
            DA.GetData(1, ref isp);
            DA.GetData(2, ref ih);
            DA.GetData(3, ref islo);
            DA.GetData(4, ref sup);
            DA.GetData(5, ref iw);
            DA.GetData(6, ref lb);
            DA.GetData(7, ref sref);
            List<int> ids = new List<int>();
            List<IfcProperty> properties = new List<IfcProperty>();
            // Each property is created only when its input arrived. With just Status and Span
            // supplied, the list holds two properties, in the order of these lines.
            if (sstatus != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Status", new IfcIdentifier(sstatus.Value), ids));
            if (isp != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Span", new IfcPositiveLengthMeasure(isp.Value), ids));
            // Height is written as a positive length measure, the same measure type as Span.
            if (ih != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Height", new IfcPositiveLengthMeasure(ih.Value), ids));
            // Slope is passed as a plane angle measure, taking the number as given with no unit
            // conversion here.
            if (islo != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Slope", new IfcPlaneAngleMeasure(islo.Value), ids));
            if (sup != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Supporting", new IfcBoolean(sup.Value), ids));
            if (iw != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ThermalTransmittance", new IfcThermalTransmittanceMeasure(iw.Value), ids));
            if (lb != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LoadBearing", new IfcBoolean(lb.Value), ids));
            if (sref != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcLabel(sref.Value), ids));

            // With no input supplied there is nothing to group, so no set is built and the output
            // stays empty.
            if (properties.Count <= 0)
                return;
            IfcPropertySet pset = new IfcPropertySet("Pset_BeamCommon", properties);
            // The set's own step id is added last, after any ids the property constructors were
            // given.
            ids.Add(pset.StepId);
            GH_IFCPropertySet pset3 = new GH_IFCPropertySet(pset);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, pset3);
        }
        /// <summary>
        /// A fixed id that identifies this component type in saved Grasshopper definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("37ef37f8-fc07-40e3-9812-5541ae678b9e");
        protected override Bitmap Icon => Properties.Resources._28;
    }
}
