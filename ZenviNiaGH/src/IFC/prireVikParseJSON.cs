/*
 * Parses JSON text into IFC entities and outputs them as a list. The string becomes a JObject,
 * which a new DatabaseIfc created for Ifc4NotAssigned reads into objects. Each returned object
 * that is a BaseClassIfc is wrapped with GH_IFCEntity.Convert. Every solve builds a fresh
 * database, so entities from separate solves do not share one.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
namespace ZenviNia.GH.IFC
{
    public class prireVikParseJSON : ggGHComp
    {
        public prireVikParseJSON() : base(ComponentInfo.NamePrefix + "IFCParseJSON", "prireVikParseJSON", "Returns a List of Ifc Entities constructed from specified input JSON", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Database") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Constants.ParseJSONText1Name, Constants.ParseJSONText1Nickname, Constants.ParseJsonText1Description, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Constants.ParseJSONEntitiesName, Constants.ParseJSONEntitiesNickname, Constants.ParseJSONEntitiesDescription, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string s = "";
            if (!DA.GetData(0, ref s))
                return;
            // JObject.Parse throws when the text is not a JSON object, so malformed input raises
            // an exception rather than a runtime message.
            Newtonsoft.Json.Linq.JObject j = Newtonsoft.Json.Linq.JObject.Parse(s);
            // ReadJSON returns IBaseClassIfc items, and OfType below keeps only those that are
            // BaseClassIfc, because Convert takes that type.
            List<Ifc.IBaseClassIfc> dbObjects = new Ifc.DatabaseIfc(Ifc.ModelView.Ifc4NotAssigned).ReadJSON(j);
            List<GH_IFCEntity> ghModels = new List<GH_IFCEntity>();
            foreach (Ifc.BaseClassIfc bc in dbObjects.OfType<Ifc.BaseClassIfc>())
            {
                GH_IFCEntity ghModel = GH_IFCEntity.Convert(bc);
                ghModels.Add(ghModel);
            }
            // SetDataList places the whole list on the single list-access output, so an input that
            // yields no entities gives an empty output.
            DA.SetDataList(0, ghModels);
        }

        public override Guid ComponentGuid { get { return new Guid("E5ED4807-23C1-4865-80ED-152C6BA13656"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Json_Icon; } }
    }
}
