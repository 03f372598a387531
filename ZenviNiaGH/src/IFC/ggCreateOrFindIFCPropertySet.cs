/*
 * A Grasshopper component that returns the property set of a given name for an IFC object
 * definition, creating one when none is found. A found set that is shared with other objects or
 * types is first detached from this object and replaced by a duplicate, which is then related to
 * the object. Description, guid and the supplied properties are then written onto the set.
 * Properties from another database are duplicated into the set's database before they are
 * inserted. Step ids of newly created sets are collected and passed with the database to the
 * inherited setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using System.Drawing;


namespace ZenviNia.GH.IFC
{
    public class ggCreateOrFindIFCPropertySet : ggGuidCompIFC
    {
        public ggCreateOrFindIFCPropertySet()
          : base(GlobalVariables.PROPERTYPOSTFIX + "Create Or Find PropertySet", "cProperty", "Create or Find IFC PropertySet linked to passed object", "IFC", "Items")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "IFC Object to find or link to new PropertySet", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name of PropertySet to create", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description of PropertyTable to create", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "Guid", "Guid to use for PropertySet if creating new", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Properties", "Properties", "Properties to create as part of new PropertySet", GH_ParamAccess.list);
            Grasshopper.Kernel.IGH_Param p = pManager[2];
            pManager[3].Optional = pManager[4].Optional = p.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC", "IFC", "Newly created or found PropertySet", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = ""; string description = ""; string guid = "";
                GH_IFCObjectDefinition ggoObjectDef=null;
                if (!DA.GetData<GH_IFCObjectDefinition>(0, ref ggoObjectDef))
                    return;
                IfcObjectDefinition obj = ggoObjectDef.Value as IfcObjectDefinition;
                if(!DA.GetData<string>(1, ref name))
                    return;
                IfcPropertySet ps = null;
                // Occurrences are searched with FindPropertySet(name, false). Every other object
                // definition, such as a type, uses the single-argument overload.
                IfcObject io = obj as IfcObject;
                IfcTypeObject type = obj as IfcTypeObject;
                if (io != null)
                    ps = io.FindPropertySet(name, false) as IfcPropertySet;
                else
                    ps = obj.FindPropertySet(name) as IfcPropertySet;
                // Collects step ids only of sets created fresh below. A duplicate made for a
                // shared set is not added.
                List<int> ids = new List<int>();
                if (ps != null)
                {
                    // Counts every object related through the set's occurrence relationships plus
                    // every type using it. For example, a set on two walls gives 2 and is
                    // duplicated, while a set on this object alone gives 1 and is edited in place.
                    if (ps.DefinesOccurrence.SelectMany(x => x.RelatedObjects).Count() + ps.DefinesType.Count() > 1)
                    {
                        if (type != null)
                            type.HasPropertySets.Remove(ps);
                        // Iterates a ToList snapshot of the relationships, so the loop runs over a
                        // copy while the object is removed from each one.
                        foreach (IfcRelDefinesByProperties rdt in ps.DefinesOccurrence.ToList())
                            rdt.RelatedObjects.Remove(obj);
                        // The copy is made in the object's database with that database's tolerance
                        // and is then related to the object.
                        ps = new IfcPropertySet(obj.Database, ps, new DuplicateOptions(obj.Database.Tolerance));
                        ps.RelateObjectDefinition(obj);
                    }
                }
                if (ps == null)
                {
                    ps = new IfcPropertySet(obj, name);
                    ids.Add(ps.StepId);
                }
                // Description and guid are written to the set whether it was found, duplicated or
                // newly created.
                if (DA.GetData<string>(2, ref description))
                    ps.Description = description;
                if (DA.GetData(3, ref guid))
                    ps.GlobalId = guid;
                List<GH_IFCProperty> properties = new List<GH_IFCProperty>();
                HashSet<string> propertyNames = new HashSet<string>();
                // A missing Properties input leaves the set's properties untouched. An empty list
                // is reported as an error and also adds nothing.
                if (DA.GetDataList(4, properties))
                {
                    if(properties.Count == 0)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty Properties list passed");
                    else
                        foreach (IfcProperty prop in properties.Select(x => x.Value as IfcProperty))
                        {
                            // An existing property of the same name is reported as a remark and
                            // then replaced by the indexer assignment below.
                            if(ps.HasProperties.ContainsKey(prop.Name))
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "PropertySet already contains Property: " + prop.Name);
                            // Duplicate names within the input are flagged. Since each assignment
                            // overwrites by name, the last one in the list wins; for example,
                            // inputs A, B, A leave the second A in the set.
                            if(!propertyNames.Add(prop.Name))
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Multiple properties with name: "+prop.Name+" passed, adding last instance");
                            // Properties from another database are copied into the set's database,
                            // using its tolerance, before insertion. Ones already in the same
                            // database are inserted as they are.
                            if (prop.Database != ps.Database)
                            {
                                IfcPropertySingleValue sv = prop as IfcPropertySingleValue;
                                if (sv != null && sv.NominalValue == null)
                                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Property has no value, adding to PropertySet anyway: " + sv.ToString());
                                IfcProperty propR = ps.Database.Factory.Duplicate(prop, new DuplicateOptions(ps.Database.Tolerance));
                                ps[prop.Name] = propR;
                            }
                            else
                                ps[prop.Name] = prop;
                        };
                }
                DA.SetData(0, new GH_IFCPropertySet(ps));
                // Reports the database together with the ids collected above. The list is empty
                // when an existing set was reused.
                setData(obj.Database, ids);
            }
            catch (Exception exc) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateOrFindIFCPropertySet\n" + exc.Message + exc.StackTrace); }
        }
        public override Guid ComponentGuid => new Guid("284b78d0-c831-4b1b-892b-c220711bca02");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.prireVikPropertySet;
    }
}
