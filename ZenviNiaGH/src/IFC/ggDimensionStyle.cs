/*
 * Grasshopper component, hidden from the toolbar, that looks up a dimension style by name in the
 * active Rhino document and outputs it wrapped as GH_DimensionStyle.
 */
using System;
using GH_IO.Serialization;
using Grasshopper.Kernel;

using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace ZenviNia.GH.IFC
{
    public class ggDimensionStyle : GH_Component
    {
        public ggDimensionStyle() : base("vJhdgQMtLWYPr9JgjzG1zw85oxeYDR34r", "Dimension Style", "Dimension Style", "IFC", "Primary") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddTextParameter("vR9zGyIlNlkGVWaRtUXWc7XUcLRXJMS4M", "Name", "Dimension Style Name", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("unorrANAQVL3SkV9uTJojU9d7QjnuQn1G", "Dimension Style", "Dimension Style", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // Without a name nothing happens. An unknown name produces an error message and leaves
            // the output empty.
            if(DA.GetData(0, ref name))
            {
                // The lookup always uses RhinoDoc.ActiveDoc, so the result depends on whichever
                // document is active when the solution runs; a null result is what triggers the
                // error below.
                DimensionStyle ds = RhinoDoc.ActiveDoc.DimStyles.FindName(name);
                if (ds == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Did not find DimensionStyle: " + name);
                else
                    DA.SetData(0, new GH_DimensionStyle(ds));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("m7sPVYAGLkOv00NMKGQZP2r8xDMmpDQjt"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCRecurrencePattern; } }
    }
}
