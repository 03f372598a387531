/*
 * Hidden Grasshopper component that builds an IfcAlignment directly from an IFC site and an IFC
 * curve. It runs only when both are supplied and then reads the text fields and predefined type.
 * It creates the alignment with every attribute set in one initializer, stores it with setData and
 * outputs it. Any exception becomes a warning that includes the stack trace.
 */
using Grasshopper.Kernel;
using System;
using System.Windows.Forms;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignment_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignment_OBSOLETE()
          : base("IFC Create IfcAlignment", "Alignment", "Create an IfcAlignment object", prireVikVersion.VERSION, "Element") { }
        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Indices used below: 0 MasterOrigin (read as a site), 1 Curve, 2 Name, 3 Description,
            // 4 Guid, 5 ObjectType, 6 Type.
            pManager.AddGeometryParameter("MasterOrigin", "MO", "Specify either product geometry or point geometry", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Curve Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Element Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "GID", "Global Id, leave blank to create new guid", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Optional Object Type", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(IfcAlignmentTypeEnum));
            pManager.AddIntegerParameter("Type", "T", "Alignment Type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, names);
            // Name, Description, Guid and ObjectType are optional; Type is required but falls back
            // to its default of 0.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Element", "E", "Output IFC Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCSite ghSite = null;
                GH_IFCCurve ghCurve = null;
                // Both the site and the curve must be read; if either is missing, the method
                // returns with no output and no message.
                if (DA.GetData(0, ref ghSite) && DA.GetData(1, ref ghCurve))
                {
                    string name = "";
                    string description = "";
                    string guidStr = "";
                    string objecttype = "";

                    DA.GetData(2, ref name);
                    DA.GetData(3, ref description);
                    DA.GetData(4, ref guidStr);
                    DA.GetData(5, ref objecttype);

                    int enumTmp = 0;
                    // NOTDEFINED is kept when input 6 yields nothing; otherwise the integer is
                    // cast straight to the enum, so 0 maps to the first name listed in the input
                    // description.
                    IfcAlignmentTypeEnum enumType = IfcAlignmentTypeEnum.NOTDEFINED;
                    if (DA.GetData(6, ref enumTmp))
                    {
                        try { enumType = (IfcAlignmentTypeEnum)enumTmp; } catch { }
                    }

                    // The site and curve values are cast with as, so values of other types reach
                    // the constructor as null. Every text field is assigned even when empty: a
                    // blank Name input sets Name to an empty string.
                    IfcAlignment ifcAlignment = new IfcAlignment(ghSite.Value as IfcSite, ghCurve.Value as IfcCurve)
                    { Name = name, Description = description, Guid = getGuid(guidStr), ObjectType = objecttype, PredefinedType = enumType };
                    setData(ifcAlignment);
                    DA.SetData(0, new GH_IFCAlignment(ifcAlignment));
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("AB6870FC-88F3-43DE-87D5-10132A655B2C"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
