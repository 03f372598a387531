using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.SolviFen;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds a mechanical fastener type carrying Pset_MechanicalFastenerCommon and registers it
    /// with a classification.
    /// </summary>
    public class ggCreateIFCBoltProperty : ggGuidCompIFC
    {
        public ggCreateIFCBoltProperty() : base(nameof(ggCreateIFCBoltProperty), nameof(ggCreateIFCBoltProperty), "Create a Mechanical Fastener Type for a bolt through its size and label", ggGHBasic.subCategoryTxt, ggGHBasic.categoryTxt) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Anchor", "Bolt is an anchor.", "Anchor", GH_ParamAccess.item, true);
            // Defaults are metres scaled to CAD units: 12 mm diameter here, 100 mm length and 2 mm
            // end radius below.
            pManager.AddNumberParameter("DiameterFastener", "Diameter of the bolt.", "DiameterFastener", GH_ParamAccess.item, 12.0/1000.0 * GGRhino.mScaleToCAD);
            pManager.AddGenericParameter("Classification", "Classification object defining the bolt type.", "Classification", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Pre-Stressed", "Bolt is pre-stressed.", "Stress", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Dynamic", "Bolt is designed for dynamic loads.", "Dynamic", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Length", "Length of the bolt.", "Length", GH_ParamAccess.item, 100.0/1000 * GGRhino.mScaleToCAD);
            pManager.AddNumberParameter("StartRadius", "Start radius of the bolt.", "StartRadius", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("EndRadius", "End radius of the bolt.", "EndRadius", GH_ParamAccess.item, 2.0 / 1000.0 * GGRhino.mScaleToCAD);
            pManager.AddTextParameter("ExtentUsage", "Extent usage of bolt: Stress, PartialThroat or Shear", "Extent usage", GH_ParamAccess.item, "");
            pManager.AddNumberParameter("ExtentInward", "Extent inward of bolt", "Extent inward", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("ExtentOutward", "Extent outward of bolt", "Extent outward", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Diameter", "Diameter of the bolt.", "Diameter", GH_ParamAccess.item,0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Mechanical Fastener Type", "IFC Mechanical Fastener Type", "IFC Mechanical Fastener Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number ghMaxD = null, ghMinD = null, ghL = null;
            GH_Boolean ghAnchor = null;
            GH_IFCClassification ghC = null;

            // Anchor, diameter and classification are required; if any is missing, nothing is
            // output.
            if (DA.GetData<GH_Boolean>(0, ref ghAnchor))
            {
                if (DA.GetData<GH_Number>(1, ref ghMaxD))
                {
                    if (DA.GetData<GH_IFCClassification>(2, ref ghC))
                    {
                        GH_Number ghLength = new GH_Number(0);
                        DA.GetData<GH_Number>(5, ref ghLength);
                        List<int> lstepIDs = new List<int>();
                        List<IfcProperty> lProperty = new List<IfcProperty>();
                        GH_Boolean ghPreStressed = null;
                        if (DA.GetData<GH_Boolean>(3, ref ghPreStressed))
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PreStressed", new IfcBoolean(ghPreStressed.Value), lstepIDs));
                        GH_Boolean ghDynamic = null;
                        if (DA.GetData<GH_Boolean>(4, ref ghDynamic))
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Dynamic", new IfcBoolean(ghDynamic.Value), lstepIDs));
                        // Numeric properties are written only when strictly positive, so the 0
                        // defaults leave them out of the set.
                        if (DA.GetData<GH_Number>(6, ref ghMinD) && ghMinD.Value > 0.0)
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "StartRadius", new IfcLengthMeasure(ghMinD.Value), lstepIDs));
                        if (DA.GetData<GH_Number>(7, ref ghL) && ghL.Value > 0.0)
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "EndRadius", new IfcLengthMeasure(ghL.Value), lstepIDs));
                        bool lowerDefined = false;
                        GH_String ghTxt = null;
                        if (DA.GetData<GH_String>(8, ref ghTxt) && !string.IsNullOrEmpty(ghTxt.Value))
                        {
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ExtentUsage", new IfcLabel(ghTxt.Value), lstepIDs));
                            // The comparison ignores case. Any usage other than Stress stores
                            // input 9 as ExtentInward; Stress, or an empty usage, stores it as
                            // ExtentOutward. For example, "Shear" with 5 gives ExtentInward = 5.
                            if (string.Compare("Stress", ghTxt.Value, true) != 0)
                                lowerDefined = true;
                        }
                        GH_Number ghU = new GH_Number(0);
                        if (DA.GetData<GH_Number>(9, ref ghU) && ghU.Value > 0.0)
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, lowerDefined ? "ExtentInward" : "ExtentOutward", new IfcLengthMeasure(ghU.Value), lstepIDs));
                        GH_Number ghO = new GH_Number(0);
                        if (DA.GetData<GH_Number>(10, ref ghO) && ghO.Value > 0.0)
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ExtentOutward", new IfcLengthMeasure(ghO.Value), lstepIDs));
                        GH_Number ghD = new GH_Number(0);
                        if (DA.GetData<GH_Number>(11, ref ghD) && ghD.Value > 0.0)
                            lProperty.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Diameter", new IfcLengthMeasure(ghD.Value), lstepIDs));
                        List<IfcPropertySetDefinition> lPset = new List<IfcPropertySetDefinition>();
                        // A type with no properties gets no property set rather than an empty one.
                        if (lProperty.Count > 0)
                        {
                            IfcPropertySet pset = new IfcPropertySet("Pset_MechanicalFastenerCommon", lProperty);
                            lPset.Add(pset);
                            lstepIDs.Add(pset.StepId);
                        }

                        // Anchor true gives predefined BOLT with an empty ElementType; false gives
                        // USERDEFINED with ElementType "BOLT".
                        IfcMechanicalFastenerType mft = new IfcMechanicalFastenerType(belvaFenPriority.Instance.Database, "", ghMaxD.Value, ghLength.Value, ghAnchor.Value ? IfcMechanicalFastenerTypeEnum.BOLT : IfcMechanicalFastenerTypeEnum.USERDEFINED, lstepIDs)
                        { Guid = getGuid(""), ElementType = ghAnchor.Value ? "" : "BOLT" };
                        lPset.ForEach(x => mft.HasPropertySets.Add(x));
                        (ghC.Value as IfcClassification).Associate(mft);

                        DA.SetData(0, new GH_IFCMechanicalFastenerType(mft));
                        setData(belvaFenPriority.Instance.Database, lstepIDs);
                    }
                }
            }
        }
        public override Guid ComponentGuid => new Guid("1406B387-8D6D-4633-B1C0-2449F8AFB406");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.dot_net;
    }
}
