/*
 * A Grasshopper component that places one instance of an IFC type product at a given plane and
 * outputs it wrapped as a GH_RvtElement. It creates the element under the project's uppermost
 * building in the shared database, sets its Guid and tag, attaches an optional property set and
 * applies optional element attributes. The StepIds of entities created during the solve are
 * gathered in one list and handed to setData. A missing type or plane, a failed element creation
 * or any exception leaves the output null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Component that instances an existing type; it is hidden from the toolbar by the constructor.
    /// </summary>
    public class ggCreateRevitInstance : ggCreateRevitElementGeneric
    {
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        public ggCreateRevitInstance()
          : base("Revit Instance", "RevitInstance", "Create Revit Instance", Global.TabNameLowlevel, Global.BasicPanelName)
        {
            Hidden = true;
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "T", "Revit or Ifc Type", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Local Plane", "P", "Local Plane", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "*Parameters", GH_ParamAccess.list);
            pManager.AddGenericParameter("Options", "O", "Element Options (Guid, Name, Descrip)", GH_ParamAccess.item);
            // Only the type and the plane are required; without either of them the solve ends by
            // writing a null output.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("RIFC", "RIFC", "Revit Ifc Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtTypeProduct typeGoo = null;
                if (DA.GetData(0, ref typeGoo))
                {
                    GH_ElementAttributes attributes = null;
                    // The attributes stay null when the Options input is empty, and then the apply
                    // step at the end is skipped.
                    DA.GetData(4, ref attributes);

                    Plane p = Plane.Unset;
                    if (DA.GetData(1, ref p))
                    {
                        string strTag = "";
                        DA.GetData(2, ref strTag);
                        // Collects the StepIds of every entity created in this solve: the
                        // placement, the element and the property set.
                        List<int> generatedObjects = new List<int>();
                        IfcTypeProduct type = (typeGoo.Value as IfcTypeProduct);
                        if (type == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to convert input to TypeProduct");
                            return;
                        }
                        else if (type.RepresentationMaps.Count == 0)
                        {
                            // An element is only created from a type that carries at least one
                            // representation map.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Specified TypeProduct has zero representations");
                            return;
                        }
                        DatabaseIfc db = belvaFenPriority.Instance.Database;
                        // The placement is built from the input plane, and the new element is
                        // contained in the uppermost building of the database project.
                        IfcElement element = type.CreateElement(db.Project.UppermostBuilding(), new IfcAxis2Placement3D(db, p, generatedObjects), generatedObjects);
                        if (element != null)
                        {
                            element.Guid = getGuid("");
                            element.Tag = strTag;

                            List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
                            if (DA.GetDataList(3, properties))
                            {
                                // Null inputs and values that are not IfcProperty are dropped; for
                                // example, three inputs of which one is null and one is some other
                                // object leave one property.
                                List<IfcProperty> ifcProperties = properties.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
                                if (ifcProperties.Count > 0)
                                {
                                    // The property set takes its name from the first remaining
                                    // property.
                                    IfcPropertySet elementProps = new IfcPropertySet(ifcProperties[0].Name, ifcProperties, generatedObjects);
                                    elementProps.RelateObjectDefinition(element);
                                }
                            }

                            GH_RvtElement ghe = new GH_RvtElement(element);
                            // The collected StepIds are handed to the base class before the
                            // wrapped element is output.
                            setData(belvaFenPriority.Instance.Database, generatedObjects);
                            DA.SetData(0, ghe);
                            // The attributes are applied to the same element object after it has
                            // been output, so they still reach the wrapped element.
                            if (attributes != null)
                                attributes.Value.applyAttributes(element);
                            return;
                        }
                    }
                }
                // Reached when the type or the plane is missing, or when CreateElement returns
                // null.
                DA.SetData(0, null);
                return;
            }
            catch (Exception e)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("F1FF2B12-2A2F-40AD-B5D5-20121010744C"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.geoIFC_file;
            }
        }
    }
}
