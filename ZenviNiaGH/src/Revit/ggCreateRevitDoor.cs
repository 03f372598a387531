/*
 * Grasshopper components that build IFC-modelled building elements: wall-hosted doors and windows,
 * window types, building storeys, and a host/child link between two existing products. The door
 * and window components read a wall, a type and a placement plane, build a standard-case element
 * sized by the type wrapper's assembly height and width, then attach optional parameters as a
 * property set and optional attributes before outputting the wrapped element. The window type
 * component produces the GH_RvtWindowType wrapper that the window component expects on its type
 * input, carrying width and height beside the IFC type. Each creating component takes its entity
 * Guid from getGuid and hands its result to setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Door component: turns a wall, a door type wrapper and a plane into an IfcDoorStandardCase
    /// hosted in that wall.
    /// </summary>
    public class ggCreateRevitDoor : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitDoor()
          : base("Create Door", "Door", "Create Door", ggBase.BaseCategory, ggBase.BaseSubCategory + "Revit")
        {
        }

        /// <summary>
        /// Secondary exposure puts the component in the second group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by position (0 wall, 1 type, 2 location, 3 tag, 4
            // parameters, 5 attributes), so reordering these registrations breaks the reads.
            int index = pManager.AddGeometryParameter("Wall", "Wall", "Wall that hosts door.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Door type", "Type", "Door Type", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Location", "L", "Location", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Parameters", "P[]", "Optional Revit parameters", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes", "A", "Optional Attributes.", GH_ParamAccess.item);
            // Only tag, parameters and attributes are optional; wall, type and location must be
            // supplied before the component produces a door.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Door", "D", "Door", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtWall ghWall = null;
                // GetData returns false when the input is empty or won't convert, and the output
                // is explicitly set to null before returning.
                if (!DA.GetData(0, ref ghWall))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_ElementAttributes ghAttributes = null;
                // The result is not checked; ghAttributes stays null when nothing is connected,
                // and that null is tested before the attributes are applied.
                DA.GetData(5, ref ghAttributes);
                GH_RvtDoorType ghType = null;
                if (!DA.GetData(1, ref ghType))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_Plane ghPlane = null;
                if (!DA.GetData(2, ref ghPlane))
                {
                    DA.SetData(0, null);
                    return;
                }
                string tag = "";
                DA.GetData(3, ref tag);
                Point3d pt = ghPlane.Value.Origin;
                List<int> warnings = new List<int>();
                // The as cast yields null when the wrapped value is not an IfcWall.
                IfcWall wall = ghWall.Value as IfcWall;
                double dx = 0, dy = 0, angle = 0;
                bool bAssumed = true;
                // Only a null return from GetLocation is tested; that case clears the output and
                // reports an error instead of creating the door.
                if (wall.GetLocation(ref dx, ref dy, ref angle, ref bAssumed, wall.Database.Tolerance) == null)
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insertion point not on Wall");
                    return;
                }
                // Rhino's Plane constructor takes the input plane's origin and its X and Y axes,
                // so the door's placement keeps the input's orientation.
                Plane pln = new Plane(pt, ghPlane.Value.XAxis, ghPlane.Value.YAxis);
                // Height and width come from the type wrapper's mAssemblyHeight and mAssemblyWidth
                // fields, passed height first; the constructor fills the warnings list as it goes.
                IfcDoorStandardCase door = new IfcDoorStandardCase(wall, ghType.Value as IfcDoorType, ghType.mAssemblyHeight, ghType.mAssemblyWidth, pln, warnings) { Guid = getGuid(""), Tag = tag };
                GH_RvtElement ghResult = new GH_RvtElement(door);
                // setData receives the database and the warnings gathered during construction.
                setData(belvaFenPriority.Instance.Database, warnings);

                List<GH_RvtParameter> oa = new List<GH_RvtParameter>();
                // Null entries are dropped and OfType keeps only IfcProperty values, so a set is
                // created only when at least one real property survives; for example three inputs,
                // one null and one non-property, leave one property and a Pset_DoorCommon set is
                // related to the door.
                if (DA.GetDataList(4, oa) && oa.Count > 0)
                {
                    List<IfcProperty> refs = oa.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                        if (refs.Count > 0)
                            new IfcPropertySet("Pset_DoorCommon", refs, warnings).RelateObjectDefinition(door);
                }
                if (ghAttributes != null)
                    ghAttributes.Value.applyAttributes(door);
                // ghResult was built before the property set and attributes were added, but it
                // wraps the same door object, so those additions reach the output.
                DA.SetData(0, ghResult);
            }
            catch (Exception ex)
            {
                // Any exception clears the output and shows the message plus the stack trace as a
                // component error.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create Door\n" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies the component by this Guid in saved definitions, so it must stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2EBBFE78-6392-4C69-AE32-781EF991DEB2");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgf;
    }
    /// <summary>
    /// Window type component: creates a named IfcWindowType and wraps it with a width and height
    /// for the window component.
    /// </summary>
    public class ggCreateRevitWindowType : ggGuidCompIFC
    {
        public ggCreateRevitWindowType()
          : base("Create WindowType", "WinType", "Create WindowType", ggBase.BaseCategory, ggBase.BaseSubCategory + "Revit")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "WindowType Name", GH_ParamAccess.item);
            // Width and height are labelled in millimetres and are stored in the wrapper
            // unchanged.
            pManager.AddNumberParameter("Width", "W", "Window Width (mm)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Window Height (mm)", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("WindowType", "Type", "WindowType", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                // A missing name returns silently, while an empty name reports an error below.
                if (!DA.GetData(0, ref name))
                {
                    DA.SetData(0, null);
                    return;
                }
                if (string.IsNullOrEmpty(name))
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please insert valid Name");
                    return;
                }
                double height = 0, width = 0;
                // These reads are not checked; a value that can't be read leaves width or height
                // at 0.
                DA.GetData(1, ref width);
                DA.GetData(2, ref height);
                // The type is created in the shared database with NOTDEFINED as its predefined
                // type and is then declared in the database context.
                IfcWindowType windowType = new IfcWindowType(belvaFenPriority.Instance.Database, name, IfcWindowTypeEnum.NOTDEFINED) { Guid = getGuid("")};
                belvaFenPriority.Instance.Database.Context.AddDeclared(windowType);
                // The constructor takes width before height, whereas the door and window
                // constructors take height before width.
                GH_RvtWindowType ghType = new GH_RvtWindowType(windowType, width, height);
                DA.SetData(0, ghType);
                setData(windowType);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create WindowType\n" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("AAB951DB-D1FA-43FB-8F66-2842F6209010");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    /// <summary>
    /// Window component: same flow as the door component, using a GH_RvtWindowType, an
    /// IfcWindowStandardCase and Pset_WindowCommon.
    /// </summary>
    public class ggCreateRevitWindow : IFC.ggCreateRevitElementGeneric
    {

        public ggCreateRevitWindow()
          : base("Create Window", "Window", "Create Window", ggBase.BaseCategory, ggBase.BaseSubCategory + "Revit")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Wall", "Wall", "Wall that hosts window.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Window type", "Type", "Window Type", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Location", "L", "Location", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Parameters", "P[]", "Optional Revit parameters", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes", "A", "Optional Attributes.", GH_ParamAccess.item);
            // Only tag, parameters and attributes are optional; wall, type and location must be
            // supplied.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Window", "W", "Window" , GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtWall ghWall = null;
                if (!DA.GetData(0, ref ghWall))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_ElementAttributes ghAttributes = null;
                DA.GetData(5, ref ghAttributes);
                GH_RvtWindowType ghType = null;
                // The type input must convert to GH_RvtWindowType, such as the output of the
                // window type component.
                if (!DA.GetData(1, ref ghType))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_Plane ghPlane = null;
                if (!DA.GetData(2, ref ghPlane))
                {
                    DA.SetData(0, null);
                    return;
                }
                string tag = "";
                DA.GetData(3, ref tag);
                Point3d pt = ghPlane.Value.Origin;
                List<int> warnings = new List<int>();
                IfcWall wall = ghWall.Value as IfcWall;
                double dx = 0, dy = 0, angle = 0;
                bool bAssumed = true;
                // As for doors, a null location from the wall aborts creation with an error.
                if (wall.GetLocation(ref dx, ref dy, ref angle, ref bAssumed, wall.Database.Tolerance) == null)
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insertion point not on Wall");
                    return;
                }
                Plane pln = new Plane(pt, ghPlane.Value.XAxis, ghPlane.Value.YAxis);
                // Height and width are taken from the wrapper fields, height first, and the
                // wrapper's IfcWindowType is passed as the type.
                IfcWindowStandardCase window = new IfcWindowStandardCase(wall, ghType.Value as IfcWindowType, ghType.mAssemblyHeight, ghType.mAssemblyWidth, pln, warnings) { Guid = getGuid(""), Tag = tag  };
                GH_RvtElement ghResult = new GH_RvtElement(window);
                setData(belvaFenPriority.Instance.Database, warnings);

                List<GH_RvtParameter> oa = new List<GH_RvtParameter>();
                if (DA.GetDataList(4, oa) && oa.Count > 0)
                {
                    // Nulls and non-property values are filtered out before building the set.
                    List<IfcProperty> refs = oa.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                    if (refs.Count > 0)
                        new IfcPropertySet("Pset_WindowCommon", refs, warnings).RelateObjectDefinition(window);
                }
                if (ghAttributes != null)
                    ghAttributes.Value.applyAttributes(window);
                DA.SetData(0, ghResult);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create Window\n" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("8E956F40-34D5-4DAB-88CA-301CCD663839");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vdh;
    }
    public class ggCreateRevitLevel : ggGuidCompIFC
    {
        /// <summary>
        /// Level component: creates a building storey with a name and elevation.
        /// </summary>
        public ggCreateRevitLevel()
          : base("Create Level", "Level", "Create Level", ggBase.BaseCategory, ggBase.BaseSubCategory)
        {
            // Hidden turns off the component's geometry preview.
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("Name", "N", "Level Name", GH_ParamAccess.item);
            int index1 = pManager.AddNumberParameter("Elevation", "E", "Level Elevation", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Project Elevation", "P", "Project Elevation", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Create", "C", "Create", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Match Levels", "Match", "Match Levels", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Level", "L", "Level", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string name = "";
            // Name and elevation are required; when either is missing the method returns without
            // setting the output.
            if (!DA.GetData(0, ref name))
                return;
            double elevation = 0;
            if (!DA.GetData(1, ref elevation))
                return;
            // The storey is placed under the project's uppermost building; no try/catch surrounds
            // this, so exceptions reach Grasshopper's own handling.
            IfcBuildingStorey level = new IfcBuildingStorey(belvaFenPriority.Instance.Database.Project.UppermostBuilding(), name, elevation) { Guid = getGuid("") };
            GH_RvtBuildingStorey ghLevel = new GH_RvtBuildingStorey(level);
            // setData receives the storey before it is sent to the output.
            setData(level);
            DA.SetData(0, ghLevel);
        }

        public override Guid ComponentGuid => new Guid("0757A101-568A-4102-B0BC-2626A38937D7");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
    /// <summary>
    /// Set Host component: makes one product the host of another, with no outputs; its effect is
    /// the change to the host entity.
    /// </summary>
    public class ggSetHost : ggGHComp
    {
        public ggSetHost()
          : base("Set Host", "Host", "Merge Revit Parent / Child relationship", ggBase.BaseCategory, ggBase.BaseSubCategory)
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Host", "H", "Host", GH_ParamAccess.item);
            pManager.AddGenericParameter("Element", "E", "Elements to assign", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IFC.GH_IFCProduct hostComp = null;
            IFC.GH_IFCProduct elemComp = null;
            // Both inputs must convert to IFC.GH_IFCProduct, otherwise nothing happens.
            if (!DA.GetData(0, ref hostComp))    return;
            if (!DA.GetData(1, ref elemComp))    return;

            // Values are compared by reference, so linking an entity to itself is refused with an
            // error.
            if (hostComp.Value == elemComp.Value)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Host and child element should be different entities");
                return;
            }
            IfcProduct host = hostComp.Value as IfcProduct;
            IfcProduct elem = elemComp.Value as IfcProduct;
            // The link is recorded on the host through AddElement.
            host.AddElement(elem);
        }
        public override Guid ComponentGuid => new Guid("8BF23A49-DB8B-403D-8DB4-4A0BFBFA1EC6");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgd;
    }
}
