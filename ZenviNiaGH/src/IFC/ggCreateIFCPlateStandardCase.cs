/*
 * Four Grasshopper components build an IFC plate from host geometry. Each reads an IfcPlateType,
 * an IfcProduct host and a Brep or closed Curve. It then constructs either an IfcPlateStandardCase
 * or a plain IfcPlate and outputs it wrapped in GH_IFCPlate. Whether the type has a material layer
 * set decides which class is built, and only the first pair passes a thickness and an alignment on
 * to the standard-case constructor. Each SolveInstance stops silently when a required input or the
 * geometry cast fails, and reports an error for an open curve. Constructors fill a list of indices
 * that is handed to setData with a database before output 0 is set. The two hidden _OBSOLETE
 * classes copy identity fields from an element-parameters input, while the visible classes take
 * separate Name and Description text inputs.
 */
using System;
using System.Collections.Generic;

using GH_IO.Serialization;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Visible plate component with inputs 0 host, 1 type, 2 thickness, 3 alignment, 4 geometry, 5
    /// alternate planes, 6 name and 7 description, and a single output holding the created plate.
    /// </summary>
    public class ggCreateIFCPlateStandardCase : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Passes the display name, nickname, description, SUBCAT_ELEM and the group "Product
        /// Element" to the shared base; the same strings are registered by the hidden variant
        /// below.
        /// </summary>
        public ggCreateIFCPlateStandardCase()
          : base("Create IFC" + Constants.PLATE_STANDARD_CASE_STRING, "IFCPlate", "Create IFCPlateStandardCase", SUBCAT_ELEM, "Product Element")
        { }

        /// <summary>
        /// Secondary exposure places the component in the second band of its ribbon panel, while
        /// the _OBSOLETE variants are hidden.
        /// </summary>
        public override GH_Exposure Exposure =>  GH_Exposure.secondary;
        
        /// <summary>
        /// Registration order fixes the indices that SolveInstance reads, so inserting or
        /// reordering an input shifts every DA index used there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Host", "RH", "IfcProduct to host geometric representation.  Geometry will be tesselated.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Object Type", "OT", "Type of IfcPlateStandardCase.  If undefined use the IfcObjectType parameter in OTHER input or string 'G' to ignore", GH_ParamAccess.item);
            // With a default of 0.0, GetData(2) still yields a value when nothing is wired, and
            // the standard-case constructor then receives a thickness of 0.0.
            pManager.AddNumberParameter("Optional Thickness", "Thickness", "Optional thickness of wall used along with centerline", GH_ParamAccess.item, 0.0);
            // Defaults to false and is only forwarded to the IfcPlateStandardCase constructor,
            // never to IfcPlate.
            pManager.AddBooleanParameter("Alignment", "ALIGN", "Z direction IfcPlateStandardCase is aligned with (or deviates from) Z direction of the defining Curve", GH_ParamAccess.item, false);
            // Input 4 supplies the plate shape itself, read later as a Brep or Curve, and it is
            // not marked optional.
            pManager.AddGeometryParameter(Constants.ALT_REP_NAME, Constants.ALT_REP_NICK, Constants.ALT_REP_DESC, GH_ParamAccess.item);
            pManager.AddPlaneParameter(Constants.ALT_CS_NAME, Constants.ALT_CS_NICK, Constants.ALT_CS_DESC, GH_ParamAccess.list);
            pManager.AddTextParameter(Constants.NAME_NAME, Constants.NAME_NICK, Constants.NAME_DESC, GH_ParamAccess.item);
            pManager.AddTextParameter(Constants.DESCRIPTION_NAME, Constants.DESCRIPTION_NICK, Constants.DESCRIPTION_DESC, GH_ParamAccess.item);

            // Marks the alternate planes, name and description (indices 5 to 7) optional; host,
            // type and geometry stay required, and thickness and alignment always carry their
            // defaults.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        
        /// <summary>
        /// Single item output at index 0, set only when a plate has been built.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Constants.ELEMENT_NAME, Constants.ELEMENT_NICK, Constants.ELEM_DESC, GH_ParamAccess.item);
        }

        /// <summary>
        /// Reads the inputs, chooses and constructs the plate class, applies name, description and
        /// Guid, then registers the generated indices and outputs the plate; a failed GetData on
        /// the type, host or geometry ends the method with no output set.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPlateType tconv = null;
            // Input 1 is converted into GH_IFCPlateType; if nothing usable arrives, no further
            // work is done.
            if (DA.GetData(1, ref tconv))
            {
                // The pattern match also rejects a wrapper whose Value is not an IfcPlateType,
                // which leaves the output empty.
                if (tconv.Value is IfcPlateType type)
                {
                    // A non-null getMaterialLayerSet() sends creation through IfcPlateStandardCase, which also
                    // takes thickness and alignment. Otherwise a plain IfcPlate is made and those
                    // two inputs are not used.
                    bool userSpecificedType = (type.getMaterialLayerSet() != null);
                    double thickness = 0.0;
                    DatabaseIfc db = type.Database;
                    double tol = db.Tolerance;
                    double angleTol = db.ToleranceAngleRadians;
                    // Because input 2 has a default, the 0.0 set just above only remains when
                    // retrieval itself fails.
                    DA.GetData(2, ref thickness);
                    bool align = false;
                    DA.GetData(3, ref align);

                    GH_IFCProduct gWH = null;
                    // The host is required; without it no plate is built and the output stays
                    // empty.
                    if (DA.GetData(0, ref gWH))
                    {
                        // Created fresh on each solve, it collects the indices reported by the
                        // plate constructors and is later passed to setData.
                        List<int> indices = new List<int>();
                        IfcProduct host = ((GH_IFCProduct)gWH).Value as IfcProduct;
                        // The curve conversion options are built from the host's database, not
                        // from the type's.
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                        IGH_GeometricGoo geoCL = null;
                        List<Plane> planes = new List<Plane>();
                        // Optional list; when unwired it stays empty and the constructors receive
                        // an empty plane list.
                        DA.GetDataList(5, planes);
                        if (DA.GetData(4, ref geoCL))
                        {
                            IfcPlate plate = null;
                            // Brep is tried first, so geometry that casts to both takes this
                            // branch; geometry casting to neither leaves plate null and produces
                            // no output and no message.
                            if (geoCL.CastTo(out Brep b))
                            {
                                // The constructor gets its own copy instead of the instance held
                                // by the upstream parameter.
                                b = b.DuplicateBrep();
                                // Only the Brep overload of the IfcPlate constructor takes
                                // mGeneratedObjects; the curve overload below does not.
                                if (userSpecificedType)
                                    plate = new IfcPlateStandardCase(host, type, b, thickness, align, Vector3d.Unset, planes, options, indices);
                                else
                                    plate = new IfcPlate(host, type, b, planes, options, indices, mGeneratedObjects);
                            }
                            else if (geoCL.CastTo(out Curve c))
                            {
                                // Open curves are rejected before any constructor runs: an error
                                // is raised and no output is set.
                                if (!c.IsClosed)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcPlateStandardCase requires closed curve");
                                    return;
                                }
                                else
                                    plate = userSpecificedType ? new IfcPlateStandardCase(host, type, c, thickness, align, Vector3d.Unset, planes, options, indices) : new IfcPlate(host, type, c, planes, options, indices);
                            }
                            // Reached with a plate from either branch; name and description are
                            // overwritten only when supplied, otherwise whatever the constructor
                            // set remains.
                            if (plate != null)
                            {
                                string name = "", desc = "";
                                if (DA.GetData(6, ref name))
                                    plate.Name = name;
                                if (DA.GetData(7, ref desc))
                                    plate.Description = desc;
                                // The Guid is assigned after name and description, always from
                                // getGuid with an empty string, since this component has no Guid
                                // input.
                                plate.Guid = getGuid("");
                                GH_IFCPlate wall = new GH_IFCPlate(plate);
                                // setData receives the database the plate belongs to together with
                                // the indices its constructor collected, before the wrapped plate
                                // goes to output 0.
                                setData(plate.Database, indices);
                                DA.SetData(0, wall);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid, so changing it
        /// stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{27c846f0-96e6-40d1-a11d-b14d4845397a}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateStandardCase;
    }
    /// <summary>
    /// Hidden variant with inputs 0 host, 1 element parameters, 2 type, 3 thickness, 4 alignment, 5
    /// geometry and 6 planes; identity fields come from the parameters object instead of separate
    /// text inputs.
    /// </summary>
    public class ggCreateIFCPlateStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Registers the same name, nickname and description as the visible plate component.
        /// </summary>
        public ggCreateIFCPlateStandardCase_OBSOLETE()
          : base("Create IFC" + Constants.PLATE_STANDARD_CASE_STRING, "IFCPlate", "Create IFCPlateStandardCase", SUBCAT_ELEM, "Product Element") { }

        /// <summary>
        /// Hidden exposure keeps the component off the ribbon, while its Guid still lets
        /// definitions that contain it load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Host", "RH", "IfcProduct to host geometric representation.  Geometry will be tesselated.", GH_ParamAccess.item);
            pManager.AddGenericParameter(Constants.ELEM_PARAMS_NAME, Constants.ELEM_PARAMS_NICK, Constants.ELEM_PARAMS_DESC, GH_ParamAccess.item);
            pManager.AddGenericParameter("Object Type", "OT", "Type of IfcPlateStandardCase.  If undefined use the IfcObjectType parameter in OTHER input or string 'G' to ignore", GH_ParamAccess.item);
            pManager.AddNumberParameter("Optional Thickness", "Thickness", "Optional thickness of wall used along with centerline", GH_ParamAccess.item, 0.0);
            pManager.AddBooleanParameter("Alignment", "ALIGN", "Z direction IfcPlateStandardCase is aligned with (or deviates from) Z direction of the defining Curve", GH_ParamAccess.item, false);
            // Geometry input for the plate shape, read at index 5 in SolveInstance.
            pManager.AddGeometryParameter("Alternate Representation", "Rep", "Optional alternate representation to use. Note this overrides all other inputs", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Alternate CS", "CS", "CS to apply to optional alternate representation", GH_ParamAccess.list);

            // Only the element parameters (1) and the planes (6) are optional here.
            pManager[1].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "Element", "Created Ifc Element", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Follows the same flow as the visible class, but copies identity fields from input 1 onto
        /// the plate as it is built.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPlateType tconv = null;
            if (DA.GetData(2, ref tconv))
            {
                if (tconv.Value is IfcPlateType type)
                {
                    bool userSpecificedType = (type.getMaterialLayerSet() != null);
                    double thicknessUsedWithCenterLine = 0.0;
                    DatabaseIfc db = type.Database;
                    double tol = db.Tolerance;
                    double angleTol = db.ToleranceAngleRadians;
                    DA.GetData(3, ref thicknessUsedWithCenterLine);
                    // A fresh instance serves as the fallback when input 1 is unwired; a
                    // successful GetData replaces it.
                    GH_IFCElemParams phPar = new GH_IFCElemParams();
                    bool align = false;
                    DA.GetData(4, ref align);
                    // When no parameters arrive, the fallback object's Guid is set from getGuid
                    // before its fields are copied onto the plate below.
                    if (!DA.GetData(1, ref phPar))
                        phPar.Value.Guid = getGuid("");
                    GH_IFCProduct gWH = null;
                    if (DA.GetData(0, ref gWH))
                    {
                        List<int> indices = new List<int>();
                        IfcProduct host = ((GH_IFCProduct)gWH).Value as IfcProduct;
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                        IGH_GeometricGoo geoCL = null;
                        List<GH_Plane> planesGH = new List<GH_Plane>();
                        List<Plane> planes = new List<Plane>();
                        // Planes arrive as GH_Plane wrappers and are unwrapped into Rhino planes;
                        // when the optional input is empty, the list stays empty.
                        if (DA.GetDataList(6, planesGH))
                        {
                            // Capacity matches the incoming count, so three wired planes allocate
                            // three slots.
                            planes = new List<Plane>(planesGH.Count);
                            for (int q = 0; q < planesGH.Count; q++)
                                planes.Add(planesGH[q].Value);
                        }
                        if (DA.GetData(5, ref geoCL))
                        {
                            IfcPlate plate = null;
                            if (geoCL.CastTo(out Brep b))
                            {
                                b = b.DuplicateBrep();
                                if (userSpecificedType)
                                    plate = new IfcPlateStandardCase(host, type, b, thicknessUsedWithCenterLine, align, Vector3d.Unset, planes, options, indices);
                                else
                                    plate = new IfcPlate(host, type, b, planes, options, indices,mGeneratedObjects);
                                // The Brep path copies GlobalId, Name, Description, Tag and
                                // ObjectType after construction, and the curve path sets the same
                                // five fields through object initializers.
                                plate.GlobalId = phPar.Value.GlobalId;
                                plate.Name = phPar.Value.Name;
                                plate.Description = phPar.Value.Description;
                                plate.Tag = phPar.Value.Tag;
                                plate.ObjectType = phPar.Value.ObjectType;
                            }
                            else if (geoCL.CastTo(out Curve c))
                            {
                                if (!c.IsClosed)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcPlateStandardCase requires closed curve");
                                    return;
                                }
                                // The test is written the other way round from the Brep branch but
                                // chooses the same way: no material layer set gives a plain
                                // IfcPlate.
                                if (!userSpecificedType)
                                    plate = new IfcPlate(host, type, c, planes, options, indices)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        ObjectType = phPar.Value.ObjectType,
                                        Tag = phPar.Value.Tag
                                    };
                                else
                                    plate = new IfcPlateStandardCase(host, type, c, thicknessUsedWithCenterLine, align, Vector3d.Unset, planes, options, indices)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        ObjectType = phPar.Value.ObjectType,
                                        Tag = phPar.Value.Tag
                                    };
                            }
                            if (plate != null)
                            {
                                GH_IFCPlate wall = new GH_IFCPlate(plate);
                                // Indices are registered against
                                // belvaFenPriority.Instance.Database, whereas the visible class
                                // uses the plate's own database.
                                setData(belvaFenPriority.Instance.Database, indices);
                                DA.SetData(0, wall);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Distinct Guid that lets saved definitions using this hidden variant keep loading it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{c19f9bc1-df2c-45d1-99eb-3d7eee7ddd97}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateStandardCase;
    }
    /// <summary>
    /// Variant without thickness or alignment, with inputs 0 host, 1 type, 2 geometry, 3 planes, 4
    /// name and 5 description, and an output named Wall.
    /// </summary>
    public class ggCreateIFCPlateStandardCaseCL : ggCreateIFCElementGeneric
    {
        public ggCreateIFCPlateStandardCaseCL()
          : base("Create IFC" + Constants.PLATE_STANDARD_CASE_CL_STRING, "IFCPlate", "Create IFCPlateStandardCase CL", SUBCAT_ELEM, "Product Element")
        { }
        
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Host", "RH", "Point location(s) to be used by IFC plates objects", GH_ParamAccess.item);
            pManager.AddGenericParameter("Object Type", "OT", "Type of IfcPlateStandardCase.  If undefined use the IfcObjectType parameter in OTHER input or string 'G' to ignore", GH_ParamAccess.item);
            pManager.AddGeometryParameter(Constants.ALT_REP_NAME, Constants.ALT_REP_NICK, Constants.ALT_REP_DESC, GH_ParamAccess.item);
            pManager.AddPlaneParameter(Constants.ALT_CS_NAME, Constants.ALT_CS_NICK, Constants.ALT_CS_DESC, GH_ParamAccess.list);
            pManager.AddTextParameter(Constants.NAME_NAME, Constants.NAME_NICK, Constants.NAME_DESC, GH_ParamAccess.item);
            pManager.AddTextParameter(Constants.DESCRIPTION_NAME, Constants.DESCRIPTION_NICK, Constants.DESCRIPTION_DESC, GH_ParamAccess.item);

            // Planes, name and description (indices 3 to 5) are optional; host, type and geometry
            // are required.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "Wall", "Created Ifc Wall", GH_ParamAccess.item);
        }

        /// <summary>
        /// Builds the plate from geometry alone; the Brep and curve branches reach the output along
        /// different paths.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPlateType tconv = null;
            if (DA.GetData(1, ref tconv))
            {
                if (tconv.Value is IfcPlateType type)
                {
                    bool userSpecificedType = (type.getMaterialLayerSet() != null);
                    // The database is taken from belvaFenPriority.Instance rather than from the
                    // type.
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    double tol = db.Tolerance;
                    double angleTol = db.ToleranceAngleRadians;
                    GH_IFCProduct gWH = null;
                    if (DA.GetData(0, ref gWH))
                    {
                        List<int> indices = new List<int>();
                        IfcProduct host = ((GH_IFCProduct)gWH).Value as IfcProduct;
                        IGH_GeometricGoo geoCL = null;
                        List<Plane> planes = new List<Plane>();
                        // Read before the geometry, so an unwired plane list is passed on empty.
                        DA.GetDataList(3, planes);
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                        if (DA.GetData(2, ref geoCL))
                        {
                            IfcPlate plate = null;
                            if (geoCL.CastTo(out Brep b))
                            {
                                b = b.DuplicateBrep();
                                // The cast to IfcObjectDefinition selects the constructor overload
                                // that takes that base type, which has no thickness or alignment
                                // arguments.
                                if (userSpecificedType)
                                    plate = new IfcPlateStandardCase((IfcObjectDefinition)host, type, b, planes, options, indices);
                                else
                                    plate = new IfcPlate(host, type, b, planes, options, indices, mGeneratedObjects);
                            }
                            else if (geoCL.CastTo(out Curve c))
                            {
                                if (!c.IsClosed)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcPlateStandardCaseCL requires closed curve");
                                    return;
                                }
                                else
                                {
                                    // The curve branch builds into the local p and outputs it
                                    // right here, leaving plate null, so the Guid, Name and
                                    // Description block below runs only for Brep input.
                                    IfcPlate p = userSpecificedType ? new IfcPlateStandardCase(host, type, c, planes, options, indices) : new IfcPlate(host, type, c, planes, options, indices);
                                    if (p != null)
                                    {
                                        GH_IFCPlate wall = new GH_IFCPlate(p);
                                        setData(belvaFenPriority.Instance.Database, indices);
                                        DA.SetData(0, wall);
                                    }
                                }
                            }
                            // Only the Brep branch reaches this point with a non-null plate.
                            if (plate != null)
                            {
                                // Here the Guid is set before name and description, the reverse of
                                // the order in the first class.
                                plate.Guid = getGuid("");
                                string name = "", desc = "";
                                if (DA.GetData(4, ref name))
                                    plate.Name = name;
                                if (DA.GetData(5, ref desc))
                                {
                                    plate.Description = desc;
                                }
                                GH_IFCPlate wall = new GH_IFCPlate(plate);
                                // Registers the indices and outputs the wrapped plate, as the
                                // curve branch does above.
                                setData(belvaFenPriority.Instance.Database, indices);
                                DA.SetData(0, wall);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Grasshopper matches saved instances of this component by this Guid, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{6d85a1f8-c553-4319-b84a-dc0e4a0e489c}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateStandardCase;
    }
    /// <summary>
    /// Hidden variant with inputs 0 host, 1 element parameters, 2 type, 3 geometry and 4 planes,
    /// and no thickness or alignment.
    /// </summary>
    public class ggCreateIFCPlateStandardCaseCL_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCPlateStandardCaseCL_OBSOLETE()
          : base("Create IFC" + Constants.PLATE_STANDARD_CASE_CL_STRING, "IFCPlate", "Create IFCPlateStandardCase CL", SUBCAT_ELEM, "Product Element") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation Host", "RH", "Point location(s) to be used by IFC plates objects", GH_ParamAccess.item);
            pManager.AddGenericParameter(Constants.ELEM_PARAMS_NAME, Constants.ELEM_PARAMS_NICK, Constants.ELEM_PARAMS_DESC, GH_ParamAccess.item);
            pManager.AddGenericParameter("Object Type", "OT", "Type of IfcPlateStandardCase.  If undefined use the IfcObjectType parameter in OTHER input or string 'G' to ignore", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Alternate Representation", "Rep", "Optional alternate representation to use. Note this overrides all other inputs", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Alternate CS", "CS", "CS to apply to optional alternate representation", GH_ParamAccess.list);

            // The element parameters (1) and the planes (4) are optional.
            pManager[1].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "Wall", "Created Ifc Wall", GH_ParamAccess.item);
        }

        /// <summary>
        /// Each branch copies the five identity fields from the parameters object onto the plate
        /// through object initializers.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPlateType tconv = null;
            if (DA.GetData(2, ref tconv))
            {
                if (tconv.Value is IfcPlateType type)
                {
                    bool userSpecificedType = (type.getMaterialLayerSet() != null);
                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    double tol = db.Tolerance;
                    double angleTol = db.ToleranceAngleRadians;
                    GH_IFCElemParams phPar = new GH_IFCElemParams();
                    // As in the other hidden class, unwired parameters get a Guid from getGuid
                    // before their fields are copied.
                    if (!DA.GetData(1, ref phPar))
                        phPar.Value.Guid = getGuid("");
                    GH_IFCProduct gWH = null;
                    if (DA.GetData(0, ref gWH))
                    {
                        List<int> indices = new List<int>();
                        IfcProduct host = ((GH_IFCProduct)gWH).Value as IfcProduct;
                        IGH_GeometricGoo geoCL = null;
                        List<Plane> planes = new List<Plane>();
                        // Planes are read straight into Rhino planes here, unlike the other hidden
                        // class, which unwraps GH_Plane wrappers.
                        DA.GetDataList(4, planes);
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(host.Database);
                        if (DA.GetData(3, ref geoCL))
                        {
                            IfcPlate plate = null;
                            if (geoCL.CastTo(out Brep b))
                            {
                                b = b.DuplicateBrep();
                                if (userSpecificedType)
                                    plate = new IfcPlateStandardCase((IfcObjectDefinition)host, type, b, planes, options, indices)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        ObjectType = phPar.Value.ObjectType,
                                        Tag = phPar.Value.Tag
                                    };
                                else
                                    plate = new IfcPlate(host, type, b, planes, options, indices,mGeneratedObjects)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        Tag = phPar.Value.Tag,
                                        ObjectType = phPar.Value.ObjectType
                                    };
                                // The Brep branch outputs its plate and returns immediately, so
                                // the shared output block further down only handles curve input.
                                if (plate != null)
                                {
                                    GH_IFCPlate wall = new GH_IFCPlate(plate);
                                    setData(belvaFenPriority.Instance.Database, indices);
                                    DA.SetData(0, wall);
                                }
                                return;
                            }
                            // Reached only when the cast to Brep failed, because the Brep branch
                            // always returns.
                            if (geoCL.CastTo(out Curve c))
                            {
                                if (!c.IsClosed)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Create IfcPlateStandardCaseCL requires closed curve");
                                    return;
                                }
                                if (!userSpecificedType)
                                    plate = new IfcPlate(host, type, c, planes, options, indices)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        ObjectType = phPar.Value.ObjectType,
                                        Tag = phPar.Value.Tag
                                    };
                                else
                                    plate = new IfcPlateStandardCase(host, type, c, planes, options, indices)
                                    {
                                        GlobalId = phPar.Value.GlobalId,
                                        Name = phPar.Value.Name,
                                        Description = phPar.Value.Description,
                                        ObjectType = phPar.Value.ObjectType,
                                        Tag = phPar.Value.Tag
                                    };
                            }
                            // Null here means the geometry was neither a Brep nor a Curve, and
                            // nothing is output.
                            if (plate != null)
                            {
                                GH_IFCPlate wall = new GH_IFCPlate(plate);
                                setData(belvaFenPriority.Instance.Database, indices);
                                DA.SetData(0, wall);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Fixed Guid that lets saved definitions find this hidden component; changing it orphans
        /// them.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{54f9f2b9-b07b-4a30-ac61-a9fcc9a6ae02}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateStandardCase;
    }
}
