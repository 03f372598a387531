/*
 * Grasshopper components that build IFC relationship entities from wired inputs and pass them
 * downstream wrapped in GH_IFCEntity. The three relationship builders and the declares component
 * follow one path: they read two optional strings, a single relating item and a list of related
 * items, and stop without output if either of the last two is missing. They then construct the
 * relationship, set it on the output and hand it to the base class through setData. The nesting
 * and aggregation components first reject any related object whose Nests is already set. The
 * property component attaches a set to objects or type objects and records each solve's
 * attachments in three parallel lists, and its ClearData undoes them. Every SolveInstance catches
 * exceptions and reports them as error messages on the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Builds an IfcRelAssignsToProduct linking a list of object definitions to one product, with a
    /// GUID from the base class's getGuid.
    /// </summary>
    public class prireVikRelAssignsProduct : ggGuidCompIFC
    {
        public prireVikRelAssignsProduct() : base("IfcRelAssignsWithProduct", "prireVikRelAssignPr", "IfcRelAssignPrd creation", CategoryIfc.IFCAssemblerMEP, SubCategoryIfc.AssemblerRelationships) { }
        /// <summary>
        /// Secondary exposure places the component in the second section of its ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The first input is read into the local description and ends up in Name, and the
            // second, tag, ends up in Description.
            pManager.AddTextParameter("objectType", "type", "optional predefined type", GH_ParamAccess.item, "");
            pManager.AddTextParameter("tag", "tag", "optional tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Product", "product", "Product component", GH_ParamAccess.item);
            pManager.AddGenericParameter("Objects", "objs", "Objects component", GH_ParamAccess.list);
            // Both text inputs are optional with an empty default, so an unwired input leaves the
            // local as "" rather than failing GetData.
            pManager[0].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // One item output carrying the relationship wrapped as a GH_IFCEntity.
            pManager.AddGenericParameter("Context", "rsrl", "IfcRelAssignsWithProduct", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string description = "";
                DA.GetData(0, ref description);
                string tag = "";
                DA.GetData(1, ref tag);

                GH_IFCProduct ghp = null;
                // A missing product or object list ends the solve silently, with no output and no
                // runtime message.
                if (!DA.GetData(2, ref ghp))
                    return;
                List<GH_IFCObjectDefinition> gho = new List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList(3, gho))
                    return;

                // The explicit casts throw InvalidCastException if a wrapper holds another kind of
                // entity, which the catch below reports. ConvertAll keeps the wired order of the
                // objects.
                IfcRelAssignsToProduct ai = new IfcRelAssignsToProduct(gho.ConvertAll(x => (IfcObjectDefinition)x.Value), (IfcProduct)ghp.Value) { Guid = getGuid(), Name = description, Description = tag };
                DA.SetData(0, new GH_IFCEntity(ai));
                // The entity is output first and then registered through setData, which is
                // inherited from the base component.
                setData(ai);
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component prireVikRelAssignsProduct failed: " + ex.Message + ex.StackTrace); }
        }

        /// <summary>
        /// Grasshopper matches saved definitions to this class by ComponentGuid, so the value must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D207F447-6E13-4b16-A29A-F766E7355567");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ggswr;
    }

    /// <summary>
    /// Builds an IfcRelDeclares tying a list of definitions to one context, with no GUID assigned
    /// here.
    /// </summary>
    public class prireVikRelDeclares : ggGHComp
    {
        public prireVikRelDeclares() : base("IfcRelDeclares", "prireVikRelDec", "IfcRelDeclares creation", CategoryIfc.IFCAssemblerMEP, SubCategoryIfc.AssemblerRelationships) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "name", "???", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "desc", "???", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Context", "cntx", "Context component", GH_ParamAccess.item);
            pManager.AddGenericParameter("Definitions", "def", "Definitions component", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Context", "rrd", "IfcRelDeclares", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                DA.GetData(0, ref name);
                string description = "";
                DA.GetData(1, ref description);
                // The context input is fetched as a GH_IFCContext wrapper, so only data that
                // converts to that wrapper passes GetData.
                GH_IFCContext ghp = null;
                if (!DA.GetData(2, ref ghp))
                    return;
                List<GH_IFCDefinitionSelect> gho = new List<GH_IFCDefinitionSelect>();
                if (!DA.GetDataList(3, gho))
                    return;

                // The "as" cast yields null when the wrapped value is not an IfcContext, and that
                // null goes straight into the constructor. Each definition comes from the
                // wrapper's IfcDefinitionSelect property rather than its Value.
                IfcRelDeclares ai = new IfcRelDeclares(ghp.Value as IfcContext, gho.ConvertAll(x => x.IfcDefinitionSelect)) { Name = name, Description = description };
                // Here setData runs before the output is set, the reverse of the order used in the
                // assigns component.
                setData(ai);
                DA.SetData(0, new GH_IFCEntity(ai));
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component prireVikRelDeclares failed: " + ex.Message + ex.StackTrace); }
        }

        public override Guid ComponentGuid => new Guid("87851D68-E8FC-460e-80E7-A21B174D3009");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ggswr;
    }

    /// <summary>
    /// Builds an IfcRelNests whose relating object nests the listed objects.
    /// </summary>
    public class prireVikRelNests : ggGHComp
    {
        public prireVikRelNests() : base("IfcRelNests", "prireVikRelNst", "IfcRelNests creation", CategoryIfc.IFCAssemblerMEP, SubCategoryIfc.AssemblerRelationships) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "name", "???", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "desc", "???", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Relating", "rl", "Relating component", GH_ParamAccess.item);
            pManager.AddGenericParameter("Related", "rltd", "Related component", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output's nickname is "IfcRelNests" while its name is "Context".
            pManager.AddGenericParameter("Context", "IfcRelNests", "IfcRelNests", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                DA.GetData(0, ref name);
                string description = "";
                DA.GetData(1, ref description);
                GH_IFCObjectDefinition ghp = null;
                if (!DA.GetData(2, ref ghp))
                    return;
                List<GH_IFCObjectDefinition> gho = new List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList(3, gho))
                    return;

                // This list only ever holds the new relationship's StepId, which feeds the setData
                // overload taking a database and id list.
                List<int> stepIds = new List<int>();
                List<IfcObjectDefinition> related = new List<IfcObjectDefinition>(gho.Count);
                for (int i = 0; i < gho.Count; i++)
                {
                    IfcObjectDefinition od = gho[i].Value as IfcObjectDefinition;
                    // The first related object that is already nested aborts the whole solve, so
                    // nothing is built or output. With three inputs where the second is already
                    // nested, the first is collected, the second triggers the error, and the third
                    // is never examined.
                    if (od.Nests != null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component prireVikRelNests failed as " + od.ToString() + " is already nested.");
                        return;
                    }
                    related.Add(od);
                }
                // The relating object goes through the same "as" cast, so a non-definition arrives
                // here as null.
                IfcRelNests ai = new IfcRelNests(ghp.Value as IfcObjectDefinition, related) { Name = name, Description = description };
                DA.SetData(0, new GH_IFCEntity(ai));
                stepIds.Add(ai.StepId);
                // Registration uses the relationship's own mDatabase together with the single step
                // id collected above.
                setData(ai.mDatabase, stepIds);
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component prireVikRelNests failed: " + ex.Message + ex.StackTrace); }
        }

        public override Guid ComponentGuid => new Guid("D0170C52-B33C-4d5b-908D-A291AD70E789");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ggswr;

        /// <summary>
        /// The override only forwards to the base class.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
        }
    }

    /// <summary>
    /// Builds an IfcRelAggregates whose relating object aggregates the listed objects.
    /// </summary>
    public class prireVikAggregate : ggGHComp
    {
        public prireVikAggregate() : base("IfcAggregates", "prireVikAgg", "IfcAggregates creation", CategoryIfc.IFCAssemblerMEP, SubCategoryIfc.AssemblerRelationships) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "name", "???", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "desc", "???", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Relating", "rl", "Relating component", GH_ParamAccess.item);
            pManager.AddGenericParameter("Related", "rltd", "Related component", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Aggregate", "IfcRelAggregates", "IfcRelAggregates", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                DA.GetData(0, ref name);
                string description = "";
                DA.GetData(1, ref description);
                GH_IFCObjectDefinition ghp = null;
                if (!DA.GetData(2, ref ghp))
                    return;
                List<GH_IFCObjectDefinition> gho = new List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList(3, gho))
                    return;

                List<IfcObjectDefinition> related = new List<IfcObjectDefinition>(gho.Count);
                for (int i = 0; i < gho.Count; i++)
                {
                    IfcObjectDefinition od = gho[i].Value as IfcObjectDefinition;
                    // The guard tests Nests, the same property the nesting component checks, and
                    // aborts the solve on the first match.
                    if (od.Nests != null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component IFCAggregate failed as " + od.ToString() + " is already nested");
                        return;
                    }
                    related.Add(od);
                }
                IfcRelAggregates ai = new IfcRelAggregates(ghp.Value as IfcObjectDefinition, related) { Name = name, Description = description };
                DA.SetData(0, new GH_IFCEntity(ai));
                // Registration goes through the single-entity setData, unlike the nesting
                // component's database and id form.
                setData(ai);
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component IFCAggregate failed: " + ex.Message + ex.StackTrace); }
        }

        public override Guid ComponentGuid => new Guid("87CC1A82-8FA8-4927-B190-90983B591CE7");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ggswr;
        /// <summary>
        /// The override only forwards to the base class.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
        }
    }

    /// <summary>
    /// Attaches one property set definition to a list of objects or type objects and remembers what
    /// it attached so ClearData can detach it.
    /// </summary>
    public class prireVikAssignProperties : ggGHComp
    {
        public prireVikAssignProperties() : base("AssignProperties", "prireVikAssP", "Assign IfcPropertySetDefinition", CategoryIfc.IFCAssemblerMEP, SubCategoryIfc.AssemblerPropertySets) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Objects", "obj", "Objects to add property to", GH_ParamAccess.list);
            pManager.AddGenericParameter("Property Set", "psd", "IfcPropertySetDefinition i.e. PropertySet, ElementQuantity, etc", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Relationship", "rel", "Relationship linking object(s) to property", GH_ParamAccess.item);
        }

        /// <summary>
        /// The three lists are parallel: index i of each describes the same solve, holding the set
        /// used and the objects and types it was attached to.
        /// </summary>
        internal List<IfcPropertySetDefinition> mPropertySets = new List<IfcPropertySetDefinition>();
        internal List<List<IfcObjectDefinition>> mObjectsPerSet = new List<List<IfcObjectDefinition>>();
        internal List<List<IfcTypeObject>> mTypesPerSet = new List<List<IfcTypeObject>>();

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCPropertySetDefinition ghp = null;
                // The property set is read before the objects although it is the second input. A
                // missing set or object list ends the solve silently.
                if (!DA.GetData(1, ref ghp))
                    return;
                List<GH_IFCObjectDefinition> gho = new List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList(0, gho))
                    return;
                // The wrapped value may not be a property set definition, in which case the solve
                // reports an error and produces no output.
                IfcPropertySetDefinition psd = ghp.Value as IfcPropertySetDefinition;
                if (psd == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input is not a valid Property Set Definition");
                    return;
                }

                List<IfcTypeObject> typesAssigned = new List<IfcTypeObject>();
                List<IfcObjectDefinition> objectsAssigned = new List<IfcObjectDefinition>();
                foreach (IfcObjectDefinition od in gho.ConvertAll(x => x.Value as IfcObjectDefinition))
                {
                    if (psd.Database.DatabaseId != od.Database.DatabaseId)
                        psd = od.Database.Factory.Duplicate(psd) as IfcPropertySetDefinition;
                    bool found = false;
                    IfcObject ob = od as IfcObject;
                    // Occurrences use the two-argument FindPropertySet with false, while other
                    // definitions use the one-argument overload. Both look the set up by its Name.
                    if (ob != null)
                        found = ob.FindPropertySet(psd.Name, false) != null;
                    else
                    {
                        found = od.FindPropertySet(psd.Name) != null;
                    }
                    // A name clash only reports an error for that object. The loop goes on with
                    // the rest, so the component can show several errors and still produce output.
                    if (found)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, od.GetType().Name + " " + od.GlobalId + " already has Property Set with Name " + psd.Name + " attached");
                    else
                    {
                        // Type objects take the set directly in HasPropertySets, while other
                        // definitions are related through the set itself. ClearData undoes each
                        // route in its own way.
                        if (od is IfcTypeObject)
                        {
                            (od as IfcTypeObject).HasPropertySets.Add(psd);
                            typesAssigned.Add(od as IfcTypeObject);
                        }
                        else
                        {
                            psd.RelateObjectDefinition(od);
                            objectsAssigned.Add(od);
                        }
                    }
                }
                // A record is added on every successful pass of the loop, even when every object
                // was rejected and both lists are empty.
                mPropertySets.Add(psd);
                mObjectsPerSet.Add(objectsAssigned);
                mTypesPerSet.Add(typesAssigned);
                // Output appears only when the set has an occurrence relationship. A solve that
                // only reaches type objects returns nothing unless an earlier relation exists.
                if (psd.DefinesOccurrence.Count > 0)
                    DA.SetData(0, new GH_IFCEntity(psd.DefinesOccurrence.First()));
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Component prireVikRelAssociatesMaterial failed: " + ex.Message + ex.StackTrace); }
        }
        public override Guid ComponentGuid => new Guid("D95B9B71-8FBF-45bb-83F1-C5CD81C20111");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ggswr;
        /// <summary>
        /// Reverses every recorded assignment: objects are removed from the first DefinesOccurrence
        /// relationship's RelatedObjects, and the set is removed from each recorded type's
        /// HasPropertySets.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            for (int i = 0; i < mPropertySets.Count; i++)
            {
                IfcPropertySetDefinition ips = mPropertySets[i];
                if (ips.DefinesOccurrence.Count > 0)
                {
                    foreach (IfcObjectDefinition s in mObjectsPerSet[i])
                        ips.DefinesOccurrence.First().RelatedObjects.Remove(s);
                }
                foreach (IfcTypeObject ito in mTypesPerSet[i])
                    ito.HasPropertySets.Remove(ips);
            }

            // Emptying the records after the undo keeps a later ClearData from removing the same
            // links again.
            mPropertySets.Clear();
            mObjectsPerSet.Clear();
            mTypesPerSet.Clear();
        }
    }
}
