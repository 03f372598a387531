/*
 * Two Grasshopper components create an IfcAnnotation with ObjectType "DRAWING" in the database
 * reached through belvaFenPriority.Instance and output it as GH_IFCAnnotation. The simpler one
 * names an annotation under the project's root element and passes it to setData. The plan-view one
 * places the annotation under a storey and links it to an IfcTypeObject found or declared by
 * subtype name. It then attaches a property set of view settings, plus an optional set built from
 * parameter inputs, and passes the StepIds of what it created to setData. Both run the base
 * class's SolveInstance first and report any exception as a runtime error.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;
using System.Linq;
using ZenviNia;
using ZenviNia.UI;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Needs only a name; no storey, type object or property set is involved.
    /// </summary>
    public class ggNominateView : ggCreateRevitElementGeneric
    {
        public ggNominateView() : base(UI.BrandingConfig.ComponentPrefix + "Nominate View", "ViewName", "Creates an IfcAnnotation within IfcBuildingStorey. \nIn revit this will create a new plan view. \n\nNote: Nominate Views are mostly no longer useful, Revit 2021 and above can use OST_Draftingview if revit is set to international codepage, and 2022 and above can create plan, elevation, and section views from dxf",  UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of new nominated view", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BuildingStorey/ IfcAnnotation", "BuildingStorey / Annotation", "ifc BuildingStorey IFCAnnotation", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // Called inside the try so a failure in the base solve is reported the same way as
                // one in this method.
                base.SolveInstance(DA);
                string strGUID = "";
                // The Name input is read into strGUID and becomes the annotation's Name.
                if (DA.GetData(0, ref strGUID))
                {
                    // The parent is the project's root element, not a storey; ObjectType DRAWING
                    // is the same marker the plan-view component sets.
                    IfcAnnotation annot = new IfcAnnotation(belvaFenPriority.Instance.Database.Project.RootElement())
                    {
                        Name = strGUID, ObjectType = "DRAWING"
                    };
                    GH_IFCAnnotation ghp = new GH_IFCAnnotation(annot);
                    // This overload of setData takes the annotation itself rather than a database
                    // and an id list.
                    setData(annot);
                    DA.SetData(0, ghp);
                }
            }
            catch (Exception ex)
            {
                // The component shows both the message and the stack trace; the output stays
                // unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in converting: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("{a4e89a10-af73-4b96-89b5-a201760a394b}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
    /// <summary>
    /// Output is produced only when a storey, a subtype and a scale are all available; name,
    /// template, title and attributes are optional.
    /// </summary>
    public class ggCreateRevitPlanView : ggCreateRevitElementGeneric
    {
        public ggCreateRevitPlanView() : base(UI.BrandingConfig.ComponentPrefix + "Create Revit Plan View", "CreatePlanView", "This is an IfcAnnotation entity within a BuildingStorey (Floor).  In Revit this component will create a plan view that will be based on the storey level",  UI.BrandingConfig.CategoryGG, UI.BrandingConfig.SubCategoryRvt) { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Origin", "O", "Geometry to position new view at", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of new plan view", GH_ParamAccess.item);
            pManager.AddTextParameter("SubType", "S", "Type of new plan view", GH_ParamAccess.item);
            string[] values = Enum.GetNames(typeof(RevitViewDiscipline));
            // The chosen integer is later cast to RevitViewDiscipline, so the named values stand
            // for the enum's numeric values.
            pManager.AddIntegerParameter("Discipline", "D", "Discipline = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)RevitViewDiscipline.Architectural);
            ggGHBasic.AddNamedValues(pManager.Param(3) as Param_Integer, values);
            values = Enum.GetNames(typeof(RevitPlaneViewNature));
            pManager.AddIntegerParameter("Nature", "N", "View Nature = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)RevitPlaneViewNature.General);
            ggGHBasic.AddNamedValues(pManager.Param(4) as Param_Integer, values);
            pManager.AddNumberParameter("Scale", "S", "Scale", GH_ParamAccess.item, 100);
            pManager.AddTextParameter("Template", "T", "Template", GH_ParamAccess.item);
            pManager.AddTextParameter("Title", "T", "Title on Sheet", GH_ParamAccess.item);
            pManager.AddGenericParameter("Attribute", "A", "Attributes", GH_ParamAccess.list);
            // Inputs 1, 6, 7 and 8 may be left empty; an empty Name falls back to the storey's
            // name.
            pManager.Param(1).Optional = pManager.Param(6).Optional = pManager.Param(7).Optional = pManager.Param(8).Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Origin", "O", "view origin geometry", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // The first input is read as GH_RvtBuildingStorey, and its Value is used below as
                // both IfcBuildingStorey and IfcSpatialElement.
                GH_RvtBuildingStorey storey = null;
                RevitViewDiscipline discipline = RevitViewDiscipline.Architectural;
                // viewType starts at Area and keeps that value when the Nature input gives no
                // data.
                RevitPlaneViewNature viewType = RevitPlaneViewNature.Area;
                if (DA.GetData(0, ref storey))
                {
                    // strName is primed with the storey's name so that an empty Name input keeps
                    // it, since GetData leaves the variable unchanged when it finds no data.
                    string strName = (storey.Value as IfcBuildingStorey).Name, strSubType = "", strTemplate = "", strTitle = "";
                    DA.GetData(1, ref strName);
                    if (DA.GetData(2, ref strSubType))
                    {
                        // index is reused for both the Discipline and Nature inputs.
                        int index = 0;
                        if (DA.GetData(3, ref index))
                        {
                            try
                            {
                                discipline = (RevitViewDiscipline)index;
                            }
                            catch (Exception) { }
                        }
                        if (DA.GetData(4, ref index))
                        {
                            try
                            {
                                viewType = (RevitPlaneViewNature)index;
                            }
                            catch (Exception) { }
                        }
                        // Scale has a default of 100 on the input, so this branch runs even when
                        // nothing is wired to it.
                        double scale = 100;
                        if (DA.GetData(5, ref scale))
                        {
                            List<int> ids = new List<int>();
                            // The annotation is parented to the storey passed in, unlike the
                            // nominate-view component.
                            IfcAnnotation annot = new IfcAnnotation(storey.Value as IfcSpatialElement) { Guid = getGuid(""), Name = strName, ObjectType = "DRAWING" };
                            IfcTypeObject tobj = null;
                            // Searches every IfcRelDeclares for a type object whose Name equals
                            // the subtype and whose Description is DRAWING, both compared ignoring
                            // case; with no break, the last match wins. E.g. subtype "floor plan"
                            // matches a declared type named "Floor Plan" with description
                            // "drawing".
                            foreach (IfcRelDeclares del in belvaFenPriority.Instance.Database.Context.mDeclares)
                            {
                                foreach (IfcDefinitionSelect defS in del.RelatedDefinitions)
                                {
                                    IfcTypeObject tmp = defS as IfcTypeObject;
                                    if (tmp != null && string.Compare(tmp.Name, strSubType, true) == 0 && string.Compare(tmp.Description, "DRAWING", true) == 0)
                                        tobj = tmp;
                                }
                            }
                            // When no match exists, a new type is declared in the context, so a
                            // later solve with the same subtype finds and reuses it instead of
                            // creating another.
                            if (tobj == null)
                            {
                                tobj = new IfcTypeObject(belvaFenPriority.Instance.Database) { Name = strSubType, Description = "DRAWING", ApplicableOccurrence = "IfcDocumentReference" };
                                belvaFenPriority.Instance.Database.Context.AddDeclared(tobj);
                            }
                            // ids collects the StepIds of the annotation, the property set and
                            // each property; the type object's id is not added.
                            ids.Add(annot.StepId);
                            annot.setRelatingType(tobj);
                            // Revit_CreatePlanView holds ViewDiscipline and ViewType as labels
                            // carrying the enum names, and ViewScale as a real number.
                            IfcPropertySet ifcP = new IfcPropertySet(belvaFenPriority.Instance.Database, "Revit_CreatePlanView");
                            ids.Add(ifcP.StepId);
                            IfcPropertySingleValue ip;
                            ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ViewDiscipline", new IfcLabel(discipline.ToString()));
                            ids.Add(ip.StepId);
                            ifcP.AddProperty(ip);
                            ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ViewType", new IfcLabel(viewType.ToString()));
                            ids.Add(ip.StepId);
                            ifcP.AddProperty(ip);
                            ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ViewScale", new IfcReal(scale));
                            ids.Add(ip.StepId);
                            ifcP.AddProperty(ip);
                            ifcP.RelateObjectDefinition(annot);
                            // Template is stored as TITLE_BLOCK and Title as VIEW_TITLE, each only
                            // when non-empty, so a blank string adds no property.
                            if (DA.GetData(6, ref strTemplate))
                            {
                                if (!string.IsNullOrEmpty(strTemplate))
                                {
                                    ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "TITLE_BLOCK", new IfcLabel(strTemplate));
                                    ifcP.AddProperty(ip);
                                    ids.Add(ip.StepId);
                                }
                            }
                            if (DA.GetData(7, ref strTitle))
                            {
                                if (!string.IsNullOrEmpty(strTitle))
                                {
                                    ip = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "VIEW_TITLE", new IfcLabel(strTitle));
                                    ifcP.AddProperty(ip);
                                    ids.Add(ip.StepId);
                                }
                            }

                            List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                            if (DA.GetDataList(8, parameters))
                            {
                                // Each attribute's Value is cast to IfcProperty to build a second
                                // set, GG_ViewParameters, which also receives ids and is related
                                // to the same annotation.
                                IfcPropertySet ifcP2 = new IfcPropertySet("GG_ViewParameters", parameters.ConvertAll(new Converter<GH_RvtParameter, IfcProperty>(x => x.Value as IfcProperty)), ids);
                                ifcP2.RelateObjectDefinition(annot);
                            }

                            GH_IFCAnnotation ghp = new GH_IFCAnnotation(annot);
                            // setData runs only after every property and set is attached, so it
                            // receives the complete ids list.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, ghp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in converting: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("{ecf19d77-19cf-448d-ab42-f8acf059f53c}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
}
