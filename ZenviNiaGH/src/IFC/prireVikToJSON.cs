/*
 * Serializes an IFC entity to JSON text. The entity input is unwrapped from GH_IFCGEntity or
 * GH_IFCEntity, and a SetJsonOptions is built with SerializeAllGlobalIds off and
 * SerializeOwnerHistory taken from the boolean input. The text of getJson's result is the output.
 * The component message notes when the owner history is left out of an entity that has one.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json.Linq;
namespace ZenviNia.GH.IFC
{
    public class prireVikToJSON : GH.ggGHComp
    {
        public prireVikToJSON() : base(ComponentInfo.NamePrefix + "IFCToJSON", "prireVikToJSON", "Returns the JSON of the input entity or ModelView and has the option not to write the OwnerHistory or the GlobalIds of attached items for short form.", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Database") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Constants.IfcToJsonEntityName, Constants.IfcToJsonEntityNickname, Constants.IfcToJsonEntityName, GH_ParamAccess.item);
            // The owner-history input defaults to false, so an unconnected input leaves
            // OwnerHistory out of the JSON.
            pManager.AddBooleanParameter(Constants.IfcToJsonOwnerHistoryName, Constants.IfcToJsonOwnerHistoryNickname, Constants.IfcToJsonOwnerHistoryDescription, GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(Constants.IfcToJsonJSONName, Constants.IfcToJsonJSONNickname, Constants.IfcToJsonJSONName, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            bool bOwnerHistory = true;
            // The return value is ignored, so if this read fails, bOwnerHistory keeps its initial
            // value of true.
            DA.GetData(1, ref bOwnerHistory);
            IGH_Goo j = null;
            if (!DA.GetData(0, ref j))
                return;
            // SerializeAllGlobalIds is fixed to false, giving the short form the description
            // mentions; only the owner history is under user control.
            Ifc.BaseClassIfc.SetJsonOptions opts = new Ifc.BaseClassIfc.SetJsonOptions() { SerializeAllGlobalIds = false, SerializeOwnerHistory = bOwnerHistory };
            Ifc.BaseClassIfc ifcEntity = null;
            if (j is GH_IFCGEntity)
                ifcEntity = ((GH_IFCGEntity)j).Value;
            else if (j is GH_IFCEntity)
                ifcEntity = ((GH_IFCEntity)j).Value;
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be Ifc Entity or DatabaseIfc");
            // Non-IFC input reaches this point with ifcEntity still null after the error message,
            // and leaves without output.
            if (ifcEntity == null)
                return;
            // The message appears only when owner history is excluded and the entity is an IfcRoot
            // whose OwnerHistory is set; for example, an input of false with such an entity shows
            // the text.
            if(!bOwnerHistory && ifcEntity is Ifc.IfcRoot && ((Ifc.IfcRoot)ifcEntity).OwnerHistory != null)
                Message = "OwnerHistory is optional";
            // getJson is called with null as its first argument plus the options, and ToString on
            // the result gives the text output.
            DA.SetData(0, ifcEntity.getJson(null, opts).ToString());
        }

        public override Guid ComponentGuid { get { return new Guid("FEE5118D-DF4C-4343-8A7E-9EE397216CFB"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Json_Icon; } }
    }
}
