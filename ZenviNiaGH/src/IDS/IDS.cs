/*
 * Grasshopper components build IDS objects step by step and then write them to disk. The Info and
 * Entity components produce wrapped IDSInformation and Entity values. The Applicability components
 * turn an entity, an IFC class name or attributes into an Applicability. ggIDS_IDS combines one
 * information object with a list of specifications into an IDS and saves it. Values pass between
 * components as goo wrappers whose Value is cast back to the model type with `as`. Each component
 * calls base.SolveInstance before reading inputs and sets its output only when its required inputs
 * can be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.IDS;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IDS
{
    /// <summary>
    /// Combines one information object and a list of specifications into an IDS, saves it to the
    /// Folder input path, and reports the final file path on its output.
    /// </summary>
    public class ggIDS_IDS : ggGHComp
    {
        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved definitions to this component;
        /// changing it detaches existing definitions from it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{128A4565-FC98-4747-9E52-43D9A99CD017}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        /// <summary>
        /// Registered under the IDS name prefix in the Specification validation subcategory, like
        /// every other component in this file.
        /// </summary>
        public ggIDS_IDS() : base(ggGHInfo.NamePrefix + " IDS", "Specification", "ggIDS Specification Create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Despite its name, Folder is used as a full file path or a bare file name, not as a
            // directory.
            int ind = pManager.AddTextParameter("Folder", "F", "Export location", GH_ParamAccess.item);
            
            pManager.AddGenericParameter("Information", "I", "IDS Info", GH_ParamAccess.item);
            // Specifications are taken as a list, so one IDS can hold any number of them.
            pManager.AddGenericParameter("IDS Specification", "S", "IDS Specification", GH_ParamAccess.list);
            // Folder is optional; without it the IDS object is still built, but nothing is saved
            // and no path is output.
            pManager[0].Optional = true;
        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Filepath", "F", "File Path", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The base solve runs first, as in every component in this file.
            base.SolveInstance(DA);
            GH_IDSInfo info = null;
            List<GH_IDSSpecification> gsps = new List<GH_IDSSpecification>();
            // Nothing is built unless both the information item and the specification list are
            // read successfully.
            if (DA.GetData<GH_IDSInfo>(1, ref info) && DA.GetDataList<GH_IDSSpecification>(2, gsps))
            {
                // Wrapped values are cast with `as`, so a wrapper holding another type yields null
                // instead of throwing.
                ZenviNia.IDS.IDS ids = new ZenviNia.IDS.IDS(info.Value as IDSInformation, gsps.ConvertAll(x => x.Value as Specification));
                string folder = "";
                // An empty Folder string is treated the same as a missing one, so no save happens.
                if (DA.GetData<string>(0, ref folder) && !string.IsNullOrEmpty(folder))
                {
                    // GetDirectoryName returns an empty string for a bare name such as "spec" or
                    // "spec.ids", which marks the path as relative to the Grasshopper document.
                    string fldr = System.IO.Path.GetDirectoryName(folder);
                    if (string.IsNullOrEmpty(fldr))
                    {
                        // An unsaved document has no file path, so a bare name cannot be resolved
                        // and the component returns with no output.
                        string doc = OnPingDocument().FilePath;
                        if (string.IsNullOrEmpty(doc))
                            return;
                        fldr = System.IO.Path.GetDirectoryName(doc);
                        if (!System.IO.Directory.Exists(fldr))
                            return;
                        // Example: with the document at D:\work\a.gh and Folder "spec", the path
                        // becomes D:\work\spec before the extension check.
                        folder = System.IO.Path.Combine(fldr, folder);
                    }
                    // An extension is added only when none is present, so "spec" becomes
                    // "spec.xml" while "spec.ids" is kept unchanged.
                    if(string.IsNullOrEmpty(System.IO.Path.GetExtension(folder)))
                        folder += ".xml";
                    // Save runs on every solve that reaches this point, so each recompute writes
                    // the file again.
                    ids.Save(folder);
                    // The output is the resolved path, including any added extension, not the raw
                    // input text.
                    DA.SetData(0, folder);
                }
            }
        }
    }
    /// <summary>
    /// Builds an IDSInformation from a required title and optional metadata fields, copying each
    /// field only when its input has data.
    /// </summary>
    public class ggIDS_Info : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{731E44D4-FC81-4C3F-9DDA-4868E8560C61}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_Info() : base(ggGHInfo.NamePrefix + " IDS", "Information", "ggIDS Info create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            pManager.AddTextParameter("Title", "T", "Title", GH_ParamAccess.item);
            int ind = pManager.AddTextParameter("Copyright", "C", "IDS Copyright", GH_ParamAccess.item);
            int ind2 = pManager.AddTextParameter("Version", "V", "IDS Version", GH_ParamAccess.item);
            int ind3 = pManager.AddTextParameter("Author (Email)", "A", "Author Email", GH_ParamAccess.item);
            pManager.AddTimeParameter("Date", "D", "IDS Date", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "IDS Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Purpose", "P", "IDS Purpose", GH_ParamAccess.item);
            pManager.AddTextParameter("Milestone", "M", "IDS Milestone", GH_ParamAccess.item);
            // Parameters are looked up by index, so the fixed indices 4 to 7 depend on the
            // registration order above.
            Grasshopper.Kernel.IGH_Param copyright = pManager[ind],
                ver = pManager[ind2],
                aut = pManager[ind3],
                time = pManager[4],
                description = pManager[5],
                purpose = pManager[6],
                milestone = pManager[7];
            bool b;
            // Every input except Title becomes optional, so Title alone decides whether output is
            // produced.
            milestone.Optional = time.Optional = description.Optional = purpose.Optional = aut.Optional = ver.Optional = copyright.Optional = b = true;
    }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IDS Information", "I", "Information", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string title = "", copyright = "", version = "", author = "", purpose = "", description = "", milestone = "";
            // Without a title no information object is created and the output stays empty.
            if (DA.GetData<string>(0, ref title))
            {
                IDSInformation info = new IDSInformation();
                info.Title = title;
                if (DA.GetData<string>(1, ref copyright))
                    info.Copyright = copyright;
                if (DA.GetData<string>(2, ref version))
                    info.Version = version;
                if (DA.GetData<string>(3, ref author))
                    info.Author = author;
                // time starts as the current time, but Date is assigned only when input 4 has
                // data, so an unconnected Date input leaves IDSInformation's own default in place.
                DateTime time = DateTime.Now;
                if(DA.GetData<DateTime>(4, ref time))
                    info.Date = time;
                if (DA.GetData<string>(5, ref description))
                    info.Description = description;
                if (DA.GetData<string>(6, ref purpose))
                    info.Purpose = purpose;
                if (DA.GetData<string>(7, ref milestone))
                    info.Milestone = milestone;
                // The result is wrapped in GH_IDSInfo, which is the type that ggIDS_IDS reads from
                // its Information input.
                DA.SetData(0, new GH_IDSInfo(info));
            }
        }
    }
    /// <summary>
    /// Assembles an Applicability from an optional entity, optional attributes and optional
    /// occurrence limits.
    /// </summary>
    public class ggIDS_Applicability : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{A438EC40-5282-4945-A337-50C430204775}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_Applicability() : base(ggGHInfo.NamePrefix + " IDS", "Applicability", "ggIDS Applicability create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            int ind = pManager.AddGenericParameter("Entity", "E", "Entity Specification", GH_ParamAccess.item);
            int ind2 = pManager.AddGenericParameter("Facet", "F", "Facet(s)", GH_ParamAccess.list);

            pManager.AddGenericParameter("Attribute", "A", "Attribute Specification", GH_ParamAccess.list);
            int ind3 = pManager.AddGenericParameter("Attribute Facet", "F", "Attribute Facet(s)", GH_ParamAccess.list);

            pManager.AddGenericParameter("Classification", "F", "Classification Specification", GH_ParamAccess.list);
            int ind4 = pManager.AddGenericParameter("Classification Facet", "M", "Classification Facet(s)", GH_ParamAccess.list);

            pManager.AddIntegerParameter("Minimum Required", "M", "Minimum occurances required", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Maximum Required", "M", "Maximum occurance required", GH_ParamAccess.item);
            Grasshopper.Kernel.IGH_Param paramEntity = pManager[ind], minimum = pManager[6], maximum = pManager[7];
            // All eight inputs end up optional: indices 0, 1, 6 and 7 through the named handles,
            // and 2 to 5 by index.
            pManager[4].Optional = pManager[5].Optional = true;
            pManager[ind2].Optional = pManager[2].Optional = pManager[3].Optional = true;
            minimum.Optional = maximum.Optional = paramEntity.Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Applicability", "A", "Applicability", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // bGet records whether an entity or at least one attribute was read; Minimum and
            // Maximum do not count, so limits alone produce no output.
            bool bGet = false;
            Applicability app = new Applicability();
            GH_IDSEntity ghEntity = null;
            // The entity arrives as a GH_IDSEntity, the output type of ggIDS_Entity.
            if (DA.GetData<GH_IDSEntity>(0, ref ghEntity))
            {
                bGet = true;
                app.Entity = ghEntity.Value as Entity;
            }
            List<GH_IDSPropertyType> attributes = new List<GH_IDSPropertyType>();
            // Attributes come from input 2 and are appended in input order after each wrapped
            // value is cast to Attribute.
            if (DA.GetDataList<GH_IDSPropertyType>(2, attributes) && attributes.Count > 0)
            {
                bGet = true;
                app.Attributes.AddRange(attributes.Select(x => x.Value as ZenviNia.IDS.Attribute));
            }
            // Minimum and Maximum are assigned only when their inputs have data, so unconnected
            // limits keep the Applicability defaults.
            int i = 0, j = 0;
            if (DA.GetData<int>(6, ref i))
                app.Minimum = i;
            if (DA.GetData<int>(7, ref j))
                app.Maximum = j;
           if(bGet)
                DA.SetData(0, new GH_IDSApplicability(app));
        }
    }
    /// <summary>
    /// Resolves an IFC class name to a runtime type and builds an Applicability from that type.
    /// </summary>
    public class ggIDS_ApplicabilityEntityExpanded : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{FD2F3B1F-8F32-42D8-AA62-477AF6F76DE1}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_ApplicabilityEntityExpanded() : base(ggGHInfo.NamePrefix + " IDS", "Applicability Entity Expanded", "ggIDS Applicability Entity Expanded create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            pManager.AddTextParameter("IFC Class", "IFC", "IFC Class", GH_ParamAccess.item); 
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity Applicability", "A", "Entity Applicability", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string type = "";
            if (DA.GetData<string>(0, ref type))
            {
                // A null type means the name was not resolved; the component reports an error and
                // outputs nothing.
                Type t = ZenviNia.Ifc.BaseClassIfc.GetType(type);
                if(t == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to find class: " + type);
                    return;
                }
                Applicability app = new Applicability(t);
                DA.SetData(0, new GH_IDSApplicability(app));
            }
        }
    }
    /// <summary>
    /// Builds an Applicability around an Entity made from an IFC class and an optional instance
    /// type, each given either as an IDS value or as any other data.
    /// </summary>
    public class ggIDS_ApplicabilityEntitySpecific : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{5FCFB998-F9EF-453C-83EF-45998BA3E034}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_ApplicabilityEntitySpecific() : base(ggGHInfo.NamePrefix + " IDS", "Applicability Entity Specific", "ggIDS Applicability Entity Specific create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            int ind = pManager.AddGenericParameter("IFC Class", "IFC", "IFC Class", GH_ParamAccess.item);
            pManager.AddGenericParameter("Instance Type", "IT", "Instance Type", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Applicability", "A", "Applicability Specification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (DA.GetData<IGH_Goo>(0, ref goo))
            {
                ValueString pd = null;
                // An IDS value is used as its ValueString directly; any other data becomes a
                // ValueString of its upper-cased text, so "IfcWall" becomes "IFCWALL".
                GH_IDSValue vs = goo as GH_IDSValue;
                if (vs != null)
                    pd = vs.Value as ValueString;
                else
                    pd = new ValueString(goo.ToString().ToUpper());
                Entity entity = new Entity(pd);
                // The goo variable is reused for the second input; when input 1 has no data,
                // PredefinedType stays unset.
                if (DA.GetData<IGH_Goo>(1, ref goo))
                {
                    GH_IDSValue gv = goo as GH_IDSValue;
                    if (gv != null)
                        entity.PredefinedType = gv.Value as ValueString;
                    else
                        entity.PredefinedType = new ValueString(goo.ToString().ToUpper());
                }
                // The entity is wrapped in an Applicability before output, whereas ggIDS_Entity
                // outputs the bare entity.
                Applicability app = new Applicability();
                app.Entity = entity;
                DA.SetData(0, new GH_IDSApplicability(app));
            }
        }
    }

    /// <summary>
    /// Hidden component that takes plain text for the class and the predefined type and builds an
    /// Entity and its Applicability from them.
    /// </summary>
    public class ggIDS_ApplicabilityEntity_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{367A3715-8BB5-4A85-A2CC-70D6E6B13E6C}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_ApplicabilityEntity_OBSOLETE() : base(ggGHInfo.NamePrefix + " IDS", "Applicability Entity", "ggIDS Applicability Entity create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            int ind = pManager.AddTextParameter("IFC Class", "IFC", "IFC Class", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "PT", "Predefined Type", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Applicability", "A", "Applicability Specification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string ifc = "", pd = "";
            if (DA.GetData<string>(0, ref ifc))
            {
                // Both text inputs are upper-cased, so "IfcDoor" and "IFCDOOR" produce the same
                // entity.
                Entity entity = new Entity(new ValueString(ifc.ToUpper()));
                if (DA.GetData<string>(1, ref pd))
                {
                    entity.PredefinedType = new ValueString(pd.ToUpper());
                }
                Applicability app = new Applicability();
                app.Entity = entity;
                DA.SetData(0, new GH_IDSApplicability(app));
            }
        }
    }
    /// <summary>
    /// Builds a standalone Entity with the same input handling as ggIDS_ApplicabilityEntitySpecific
    /// and outputs it as a GH_IDSEntity, the type read by ggIDS_Applicability.
    /// </summary>
    public class ggIDS_Entity : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("{D4835AA4-3F82-4B20-8111-FF134843FB3F}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdv; } }
        public ggIDS_Entity() : base(ggGHInfo.NamePrefix + " IDS", "Entity", "ggIDS Entity create.", SubCategoryGGGH.I, SubCategoryValidation.Specification) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            int ind = pManager.AddGenericParameter("IFC Class", "IFC", "IFC Class", GH_ParamAccess.item);
            pManager.AddGenericParameter("Predefined Type", "PT", "Predefined Type", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Entity", "E", "Entity Specification", GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo goo = null;
            if (DA.GetData<IGH_Goo>(0, ref goo))
            {
                ValueString pd = null;
                GH_IDSValue vs = goo as GH_IDSValue;
                if (vs != null)
                    pd = vs.Value as ValueString;
                else
                    pd = new ValueString(goo.ToString().ToUpper());
                // A class given as an IDS value that is not a ValueString reaches the Entity
                // constructor as null, because of the `as` cast.
                Entity entity = new Entity(pd);
                if (DA.GetData<IGH_Goo>(1, ref goo))
                {
                    GH_IDSValue gv = goo as GH_IDSValue;
                    if(gv != null)
                        entity.PredefinedType = gv.Value as ValueString;
                    else
                        entity.PredefinedType = new ValueString(goo.ToString().ToUpper());
                }
                // Only the entity is output; callers wrap it in an Applicability through
                // ggIDS_Applicability.
                DA.SetData(0, new GH_IDSEntity(entity));
            }
        }
    }
}
