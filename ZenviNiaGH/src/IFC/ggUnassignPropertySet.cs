/*
 * Detaches property sets with a given name from an IFC object definition and returns nothing; the
 * objects are changed directly. If the definition is a type object, matching sets are removed from
 * its own property set list. Then, if it is an IfcObject, each of its defining relationships is
 * checked: one holding only the named set drops this object from its related objects, while one
 * holding several sets loses the named set only when this object is its sole related object, and
 * otherwise an exception is thrown. Names are matched with a case-sensitive culture comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
    {
    public class ggUnassignPropertySet : ggGHComp
        {
        public ggUnassignPropertySet() : base(string.Concat(ggGHConstants.NamePrefix, "UnassignPropertySet"), "Unassign property set from object.", "UAssignPST", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Admin")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
            {
            pManager.AddGenericParameter("IFC Type Object", "IFCOD", "If an object instance (e.g. IfcBeam) is supplied only type relationships are unassigned, if IfcTypeObject(e.g. IfcBeamType) is supplied instance and type relationships are unassigned", GH_ParamAccess.item);
            pManager.AddTextParameter("PropertySet Name", "PST", "Name of PropertSet to unassign", GH_ParamAccess.item);
            }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
            {
            }

        protected override void SolveInstance(IGH_DataAccess DA)
            {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition ghObj = null;
            string propertySetName = "";
            // The name is read first; without it the object input is never read and nothing
            // changes.
            if(DA.GetData<string>(1, ref propertySetName))
                {
                if (DA.GetData(0, ref ghObj))
                    {
                    IfcObjectDefinition obj = ghObj.Value as IfcObjectDefinition;
                    IfcTypeObject to = obj as IfcTypeObject;
                    if (to != null)
                        {
                        // Matches are copied to a list first so HasPropertySets is not altered
                        // while it is being enumerated.
                        List<IfcPropertySetDefinition> tos = to.HasPropertySets.Where(x => string.Compare(x.Name, propertySetName, false) == 0).ToList();
                        foreach(IfcPropertySetDefinition x in tos)
                            to.HasPropertySets.Remove(x);
                        }
                    // The loop runs over a copy of IsDefinedBy; a definition that is not an
                    // IfcObject yields an empty list and the loop is skipped.
                    foreach (IfcRelDefinesByProperties r in (obj as IfcObject)?.IsDefinedBy.ToList() ?? new List<IfcRelDefinesByProperties>())
                        {
                        // A relationship carrying one set is left intact for other objects; only
                        // this object's link to it is removed.
                        if(r.RelatingPropertyDefinition.Count == 1)
                            {
                            if(string.Compare(r.RelatingPropertyDefinition.First().Name, propertySetName, false) == 0)
                                r.RelatedObjects.Remove(obj);
                            }
                        else
                            {
                            // Only the first set with a matching name is taken, so further sets
                            // with the same name stay attached.
                            IfcPropertySetDefinition x = r.RelatingPropertyDefinition.Where(p=>string.Compare(p.Name, propertySetName, false) == 0).FirstOrDefault();
                            if(x != null)
                                {
                                // Removing the set from a shared relationship would strip it from
                                // every related object, so that case throws; changes made earlier
                                // in the loop stay in place.
                                if(r.RelatedObjects.Count == 1)
                                    r.RelatingPropertyDefinition.Remove(x);
                                else
                                    throw new Exception("Type relationship exists with multiple objects, please correct");
                                }
                            }
                        }
                    }
                }
            }

        public override Guid ComponentGuid { get { return new Guid("B34738F1-5EBB-457A-8C35-CE2D4826D61E"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Rel; } }
        }
    }
