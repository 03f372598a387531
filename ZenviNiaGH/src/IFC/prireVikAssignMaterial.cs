/*
 * Associates an existing IfcMaterialDefinition with a list of IFC roots by calling Associate on
 * the material. It outputs the first relationship in the material's AssociatedTo. Each root that
 * is an IfcDefinitionSelect and passes IfcRelAssociatesMaterial.valid is associated; the others
 * raise an error but do not stop the loop. Each solve records the material and its associated
 * objects in two parallel lists. ClearData uses those lists to remove the objects from the
 * material's first association, so a recompute starts without the previous solve's links.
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
    public class prireVikAssignMaterial : ggGHComp
    {
        public prireVikAssignMaterial() : base(Strings.General_Category, Strings.IFCRelAssociatesMaterial_Name, Strings.IFCRelAssociatesMaterial_Description, Strings.IFC_Tab, Strings.Association_Category_Alt) { }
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
            pManager.AddGenericParameter(Strings.IFCRelAssociatesMaterial_Definition, Strings.IFCRelAssociatesMaterial_Description, Strings.IFCRelAssociatesMaterial_Description, GH_ParamAccess.item);
        }
        /// <summary>
        /// This list runs parallel to m_relObjects: entry i is the material of one solve, and
        /// m_relObjects[i] holds the objects associated with it in that solve.
        /// </summary>
        internal List<IfcMaterialDefinition> m_material = new List<IfcMaterialDefinition>();
        internal List<List<IfcDefinitionSelect>> m_relObjects = new List<List<IfcDefinitionSelect>>();

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCMaterial mat = null;
                if (!DA.GetData(0, ref mat))
                    return;
                List<GH_IFCRoot> relObjects = new List<GH_IFCRoot>();
                if (!DA.GetDataList(1, relObjects))
                    return;
                // The wrapped value may not be an IfcMaterialDefinition; the as-cast then gives
                // null and the solve ends with an error before anything is associated.
                IfcMaterialDefinition material1 = mat.Value as IfcMaterialDefinition;
                if (material1 == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.prireVikAssignMaterial_MaterialNotFound);
                    return;
                }
                List<IfcDefinitionSelect> relObj = new List<IfcDefinitionSelect>();
                // Each input is cast to IfcRoot and then to IfcDefinitionSelect; roots that fail
                // either check are reported and skipped, not associated.
                foreach (IfcRoot root in relObjects.Select(a => a.Value as IfcRoot))
                {
                    IfcDefinitionSelect rel = root as IfcDefinitionSelect;
                    if (rel != null)
                    {
                        if (IfcRelAssociatesMaterial.valid(rel))
                        {
                            material1.Associate(rel);
                            relObj.Add(rel);
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.prireVikAssignMaterial_AssociateInvalidMaterial + root.ToString());
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.prireVikAssignMaterial_AssociateInvalidMaterial + root.ToString());
                }

                // When no object qualified, nothing is recorded, so ClearData has nothing to undo
                // for this solve and no output is set.
                if (relObj.Count == 0)
                    return;

                m_material.Add(material1);
                m_relObjects.Add(relObj);

                // Only the first entry of AssociatedTo is output, the same entry ClearData later
                // removes the recorded objects from.
                DA.SetData(0, new GH_IFCEntity(material1.AssociatedTo.First()));
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{40FFDB58-099E-479E-9FDB-158CC94576F2}"); }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.prireVikAssociateMaterial;
            }
        }

        public override void ClearData()
        {
            base.ClearData();
            // Example: after two solves with materials A and B, i=0 removes A's recorded objects
            // from A's first association and i=1 removes B's from B's. Both lists are emptied only
            // afterwards, which keeps their indices aligned during the loop.
            for (int i = 0; i < m_material.Count; i++)
                m_relObjects[i].ForEach(j => m_material[i].AssociatedTo.First().RelatedObjects.Remove(j));
            m_material.Clear();
            m_relObjects.Clear();
        }
    }
}
