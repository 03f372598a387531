/*
 * Links one classification to a list of IFC object definitions through a new
 * IfcRelAssociatesClassification. Null inputs, and values that are not an IfcDefinitionSelect, are
 * dropped; if none remain, nothing is output. The database of the first kept object becomes the
 * target, and the classification is used there or duplicated into it. The relation is built in
 * that database, output, and its step id passed to setData. Any exception is reported as an error
 * message with its stack trace.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class prireVikAssociateClassification : ggGHComp
    {
        public prireVikAssociateClassification() : base(ggAssemblyPriority.ComponentPrefix + "Associate Classification", "AssocClass", "Associate Classification Reference to IfcObjects", ggAssemblyPriority.Category, ggAssemblyPriority.subCreate + "/Resource SubD")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.senary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Classification Reference", "CLR", "Classification Reference", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC Objects", "IfcO", "IFC Objects", Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Relationship", "Rel", "Relationship", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            try
            {
                if (DA == null)
                {
                    base.SolveInstance(DA);
                    return;
                }
                // The classification arrives through IGH_IFCClassificationSelect, so either a
                // reference or a whole classification can be linked.
                IGH_IFCClassificationSelect lr = null;
                if (!DA.GetData(0, ref lr))
                    return;
                List<GH_IFCObjectDefinition> lod = new List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList(1, lod))
                    return;
                List<ZenviNia.Ifc.IfcDefinitionSelect> l = new List<ZenviNia.Ifc.IfcDefinitionSelect>();

                foreach (GH_IFCObjectDefinition a in lod)
                {
                    ZenviNia.Ifc.IfcDefinitionSelect o = a?.Value as ZenviNia.Ifc.IfcDefinitionSelect;
                    if (o != null)
                        l.Add(o);
                }
                // When no valid object remains, the solve ends without output or message.
                if (l.Count > 0)
                {
                    // Only the first kept object's database is consulted; the databases of the
                    // other objects are not compared with it.
                    ZenviNia.Ifc.DatabaseIfc db = l[0].Database;
                    ZenviNia.Ifc.IfcClassificationSelect ifcClass = lr.IfcClassification;
                    // A classification from a different database is duplicated
                    // into the target one before it is referenced.
                    if (ifcClass.Database != db)
                        ifcClass = db.Factory.Duplicate(ifcClass);
                    List<int> ids = new List<int>();
                    ZenviNia.Ifc.IfcRelAssociatesClassification ra = new ZenviNia.Ifc.IfcRelAssociatesClassification(ifcClass);
                    // Only the relationship's id is recorded, not that of a duplicated
                    // classification.
                    ids.Add(ra.StepId);
                    // Only the filtered valid objects are added to the relationship.
                    ra.RelatedObjects.AddRange(l);
                    DA.SetData(0, new GH_IFCEntity(ra));  
                    setData(db, ids);
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("{DE87D712-D25C-427D-A3FA-05591AC1A103}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
}
