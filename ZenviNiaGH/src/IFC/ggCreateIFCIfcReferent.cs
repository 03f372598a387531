/*
 * Builds an IfcReferent hosted on an IfcAlignment from Grasshopper inputs and outputs it wrapped
 * as Grasshopper goo. The base class solve runs first, and then the alignment input controls
 * everything else. With no alignment nothing is output, and an alignment whose database release is
 * older than IFC4X2 stops the solve with an error. The text fields, the predefined type integer
 * and an optional placement are then copied onto the new entity. setData hands the entity to the
 * base class before the output is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcReferent : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcReferent() : base("IfcReferent.Create", "IfcReferent", "Create IfcReferent", ModelAssets._EntityCategory, "StructuralAnalysis") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Alignment", "Alignment", "Alignment hosting the referent", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Object Placement", "ObjectPlacement", "Object Placement", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Referent Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Referent Description", GH_ParamAccess.item);

            pManager.AddTextParameter("GlobalId", "GlobalId", "GlobalId", GH_ParamAccess.item);
            pManager.AddTextParameter("Object Type", "Type", "Object Type", GH_ParamAccess.item);
            // The enum member names are listed in the input description and attached as named
            // values to the integer input at index 6, so the user can pick a predefined type by
            // name.
            string[] names = Enum.GetNames(typeof(IfcReferentTypeEnum));
            pManager.AddIntegerParameter("Predefined Type", "Type", "Predefined Type, Range: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, names);
            // Description, GlobalId and Object Type may be left unconnected, and their locals then
            // stay as empty strings.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcReferent", "Referent", "IfcReferent", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCAlignment goopL = null;
                if (DA.GetData(0, ref goopL))
                {
                    // The alignment's database decides the schema release.
                    IfcAlignment alignment = (goopL as GH_Goo<BaseClassIfc>).Value as IfcAlignment;
                    if (alignment.Database.Release < ReleaseVersion.IFC4X2)
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Creating IfcReferent supported for IFC4 and above, please update version"); return; }

                    // Empty strings are the values kept for any text input that supplies no data.
                    string name = "", desc = "", tag = "", objtype = "";
                    DA.GetData(2, ref name);
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref tag);
                    DA.GetData(5, ref objtype);
                    int i = 0;
                    IfcReferentTypeEnum type = IfcReferentTypeEnum.NOTDEFINED;
                    // The integer is cast straight to the enum, so an input of 0 becomes the
                    // member whose value is 0. NOTDEFINED is kept only when this input yields no
                    // value.
                    if (DA.GetData(6, ref i))
                    {
                        try { type = (IfcReferentTypeEnum)i; } catch { }
                    }

                    // The referent is built from the alignment, and the other attributes are
                    // assigned in the object initializer. The GlobalId text is turned into a Guid
                    // by getGuid.
                    IfcReferent ele = new IfcReferent(alignment) { Name = name, Description = desc, Guid = getGuid(tag), ObjectType = objtype, PredefinedType = type };
                    GH_IFCObjectPlacement pl = null;
                    // The placement is applied only when input 1 yields data; otherwise whatever
                    // the constructor assigned stays in place.
                    if (DA.GetData(1, ref pl)) { ele.ObjectPlacement = (pl as GH_Goo<BaseClassIfc>).Value as IfcObjectPlacement; }
                    // The finished entity goes to setData before the output goo is created.
                    setData(ele);
                    DA.SetData(0, new GH_IFCReferent(ele));
                }
            } catch (Exception ex) {  AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcReferent failed : " + ex.Message + ex.StackTrace); }
        }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IfcAlignmentCurve;
        public override Guid ComponentGuid { get { return new Guid("{1BB069FF-FC09-4B22-9EF5-88C73C07FA0B}"); } }
    }
}
