/*
 * Derives a new IFC profile from an existing profile definition and a 2D Cartesian transformation
 * operator, both taken from upstream values. Nothing is output unless both the parent and the
 * operator arrive. The name defaults to the parent's profile name and the label defaults to empty.
 * Unlike the sibling profile components, no try/catch surrounds the work, so exceptions propagate
 * out of SolveInstance.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDerivedProfile : ggGHComp
    {
        public ggCreateIFCDerivedProfile()
          : base("IfcDerivedProfileDef", "Derived", "Constructs a  IfcDerivedProfileDef",ggDescOld.strIFC, "Properties")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iIndName = pManager.AddTextParameter("Name", "Name", "ProfileName", GH_ParamAccess.item);

            int iIndIsParameter = pManager.AddBooleanParameter("IsParameter", "IsParameter", "isParameter", GH_ParamAccess.item, true);
            
            pManager.AddGeometryParameter("Parent", "Parent", "Parent Profile as IfcProfileDef or from Functions Profile Type", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Operator", "Operator", "Operator as IfcCartesianTransformationOperator2D or from Functions Positioning", GH_ParamAccess.item);
            pManager.AddTextParameter("Label", "Label", "Profile Label", GH_ParamAccess.item, "");
             // Parent at index 2 and Operator at index 3 are required; the name, the IsParameter
             // flag and the label may be empty.
             pManager[0].Optional = pManager[1].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcDerivedProfileDef", "IfcDerivedProfileDef", "IfcDerivedProfileDef", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            {
                GH_IFCProfileDef parent = null;
                bool success = DA.GetData(2, ref parent);
                if (success)
                {
                    IfcProfileDef pd = parent.Value as IfcProfileDef;
                    // The parent's name is the fallback; an explicit Name input overwrites it in
                    // the GetData below, and an unwired one leaves it unchanged.
                    string strName = pd.ProfileName;
                    GH_Boolean isParameter = new GH_Boolean(true);
                    {
                        DA.GetData(1, ref isParameter);
                        DA.GetData(0, ref strName);
                    }
                    GH_IFCCartesianTransformationOperator2D pos = null;
                    if (DA.GetData(3, ref pos))
                    {
                        GH_String GHsLabel = new GH_String("");
                        DA.GetData(4, ref GHsLabel);
                        List<int> extraSteps = new List<int>();
                        // The operator value is cast with as, so a value of another type arrives
                        // as null in the constructor. The database is not passed here, unlike
                        // setData below, which receives it along with extraSteps.
                        IfcDerivedProfileDef d = new IfcDerivedProfileDef(strName, pd, pos.Value as IfcCartesianTransformationOperator2D, GHsLabel.Value, extraSteps);
                        // Set after construction: true gives AREA, false CURVE.
                        d.ProfileType = (isParameter.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE);
                        DA.SetData(0, new GH_IFCProfileDef(d));
                        setData(belvaFenPriority.Instance.Database, extraSteps);
                    }
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{D257F8A2-5FD8-4CAB-ADF6-32B79AA1F9C2}"); }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgj;
    }
}
