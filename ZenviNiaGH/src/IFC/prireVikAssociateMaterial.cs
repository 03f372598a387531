/*
 * Builds a new IfcRelAssociatesMaterial that links one material select to a list of definition
 * selects. It outputs the relationship wrapped as GH_IFCEntity and then passes it to setData. A
 * missing material or missing object list ends the solve with no output. Each solve constructs its
 * own relationship, and the component keeps no per-solve lists of its own. Exceptions become error
 * messages on the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikAssociateMaterial : ggGHComp
    {
        public prireVikAssociateMaterial() : base(Strings.General_Category, Strings.IFCRelAssociatesMaterial_Name, Strings.IFCRelAssociatesMaterial_Description, Strings.IFC_Tab, Strings.Association_Category_Alt) { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFCRelAssociatesMaterial_Material, Strings.IFCMaterial_Name, Strings.IFCRelAssociatesMaterial_Material, GH_ParamAccess.item);
            pManager.AddGenericParameter(Strings.IFCRelDefinesByProperties_RelatedObjects, Strings.IFCMaterial_Name, Strings.IFCRelDefinesByProperties_RelatedObjects, GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFCRelAssociatesMaterial_Definition, Strings.IFCRelAssociatesMaterial_Description, Strings.IFCRelAssociatesMaterial_Definition, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The generic input must convert to GH_IFCMaterialSelect; if it does not, GetData
                // returns false and the solve ends.
                GH_IFCMaterialSelect material = null;
                if (!DA.GetData(0, ref material))
                    return;

                List<GH_IFCDefinitionSelect> relObjects = new List<GH_IFCDefinitionSelect>();
                if (!DA.GetDataList(1, relObjects))
                    return;

                // The definition selects are passed as a deferred Select, so they are unwrapped
                // only when the relationship constructor enumerates them.
                IfcRelAssociatesMaterial rel = new IfcRelAssociatesMaterial(material.IfcMaterialSelect, relObjects.Select(a => a.IfcDefinitionSelect));
                DA.SetData(0, new GH_IFCEntity(rel));
                // setData receives the relationship itself, rather than a database and index list
                // as in the material creation components, and runs after the output is set.
                setData(rel);
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{80E1B6DD-559B-4B90-B9CD-1C63B73F3E6F}"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.prireVikAssociateMaterial;
            }
        }
    }
}
