/*
 * Three Grasshopper components read one IFC entity from their single input and copy its attributes
 * into fixed output slots: one slab reader and two group readers. Each SolveInstance runs the base
 * step, takes input 0, casts the wrapper's Value to the expected IFC class and writes outputs by
 * index, so the order in RegisterOutputParams must match the indices used in SolveInstance. The
 * two group readers differ only in the ObjectType slot, which moves the related-object list from
 * index 3 to 4. Nothing is written when the input is missing or its value is null.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Slab reader that is not offered on the toolbar. It reports the identity, type and predefined
    /// type of an IfcSlab, plus its top perimeter curve and the elevation found with that curve.
    /// </summary>
    public class prireVikSlab_OBSOLETE : prireVikImportComponent
    {
        public prireVikSlab_OBSOLETE() : base("Slab", "IFCSlab", "Retrieve properties associated with an IfcSlab", CategoryName.Name(), SubCategoryName.Cat2())
        {
            // Setting Hidden switches off the canvas preview of this component's geometry by
            // default.
            Hidden = true;
        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions that
        /// already use it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is declared as geometry, but SolveInstance asks GetData for a GH_IFCSlab.
            // If the value cannot be delivered as that wrapper, GetData returns false and no
            // output is written.
            pManager.AddGeometryParameter("IFCSlab", "IFCSlab", "IFCSlab", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The registration order here fixes the indices 0 to 6 used in SolveInstance, so
            // inserting a parameter shifts every later index.
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsTypedBy", "IsTypedBy", "IsTypedBy", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "Predefined Type", "Predefined Type", GH_ParamAccess.item);

            pManager.AddCurveParameter("OutlineTop", "OutlineTop", "OutlineTop", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "Elevation", "Elevation", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCSlab s = null;
            if (DA.GetData(0, ref s))
            {
                IfcSlab slab = (IfcSlab)s.Value;
                if (slab != null)
                {
                    DA.SetData(0, new GH_String(slab.GlobalId));
                    DA.SetData(1, new GH_String(slab.Name));
                    DA.SetData(2, new GH_String(slab.Description));
                    // Without a typing relationship, output 3 is left empty instead of carrying a
                    // type wrapper.
                    if(slab.IsTypedBy!=null)
                        DA.SetData(3, new GH_IFCTypeProduct(slab.IsTypedBy.RelatingType as IfcTypeProduct));
                    // The predefined type is output as its enum name, not a user-defined object
                    // type.
                    DA.SetData(4, new GH_String(slab.PredefinedType.ToString()));

                    double elev=0;
                    // GetTopPerimeter fills elev through the ref argument and uses the tolerance
                    // of the slab's own database. Elevation is passed on only together with a
                    // curve, so a failed extraction leaves both OutlineTop and Elevation empty and
                    // shows a warning instead.
                    Rhino.Geometry.Curve outline = slab.GetTopPerimeter(ref elev, slab.Database.Tolerance);
                    if (outline != null)
                    {
                        DA.SetData(5, outline);
                        DA.SetData(6, elev);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error extracting parameters from IfcSlab " + slab.ToString());
                }
            }
        }
        /// <summary>
        /// This GUID identifies the component in saved definitions. Changing it would stop existing
        /// files from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9bb4a8a0-0919-4372-8683-de45c4b06e43");
        protected override Bitmap Icon => Properties.Resources.vde;
    }

    /// <summary>
    /// Current group component. Compared with prireVikGroup_Obsolete it adds an ObjectType output,
    /// which moves RelatedObjects to index 4.
    /// </summary>
    public class prireVikGroup : prireVikImportComponent
    {
        public prireVikGroup() : base("Group", "IFCGroup", "Retrieve properties associated with an IfcGroup", CategoryName.Name(), SubCategoryName.Cat2())
        {
            Hidden = true;
        }

        /// <summary>
        /// With primary exposure this version appears on the toolbar, while the older group reader
        /// with the same name and nickname stays hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCGroup", "IFCGroup", "IFCGroup", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Outputs 0 to 3 are set from plain strings rather than GH_String wrappers, and the
            // text parameters convert them.
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "ObjectType", "ObjectType", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RelatedObjects", "RelatedObjects", "RelatedObjects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCGroup s = null;
            if (DA.GetData(0, ref s))
            {
                IfcGroup group = (IfcGroup)s.Value;
                if (group != null)
                {
                    DA.SetData(0, group.GlobalId);
                    DA.SetData(1, group.Name);
                    DA.SetData(2, group.Description);
                    DA.SetData(3, group.ObjectType);
                    // Every IsGroupedBy relationship contributes its RelatedObjects in order, and
                    // nothing removes duplicates. For example, two relationships holding 3 and 2
                    // objects give a list of 5, and an object listed in both appears twice. Each
                    // object is wrapped through GH_IFCEntity.Convert.
                    DA.SetDataList(4,new List<GH_IFCEntity>( group.mIsGroupedBy.SelectMany(a => a.RelatedObjects).ToList().ConvertAll(a => (GH_IFCEntity)GH_IFCEntity.Convert(a))));
                }
            }
        }
        public override Guid ComponentGuid => new Guid("9FE3EB4B-7152-4AAD-B393-B0D4A1BA6363");
        protected override Bitmap Icon => Properties.Resources.vgd;
    }

    /// <summary>
    /// Earlier four-output group reader, kept hidden so that definitions built with it still open.
    /// </summary>
    public class prireVikGroup_Obsolete : prireVikImportComponent
    {
        public prireVikGroup_Obsolete() : base("Group", "IFCGroup", "Retrieve properties associated with an IfcGroup", CategoryName.Name(), SubCategoryName.Cat2())
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden; 

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCGroup", "IFCGroup", "IFCGroup", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RelatedObjects", "RelatedObjects", "RelatedObjects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCGroup s = null;
            if (DA.GetData(0, ref s))
            {
                IfcGroup group = (IfcGroup)s.Value;
                if (group != null)
                {
                    DA.SetData(0, group.GlobalId);
                    DA.SetData(1, group.Name);
                    DA.SetData(2, group.Description);
                    // The flattening and duplicate behaviour here are the same as in prireVikGroup,
                    // but the list goes to index 3 because this component has no ObjectType
                    // output.
                    DA.SetDataList(3,new List<GH_IFCEntity>( group.mIsGroupedBy.SelectMany(a => a.RelatedObjects).ToList().ConvertAll(a => (GH_IFCEntity)GH_IFCEntity.Convert(a))));
                }
            }
        }
        /// <summary>
        /// Its GUID differs from the current group component's, so each saved definition resolves
        /// to the component with the matching slot layout.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c7036f9c-d73f-45ca-aa9e-98ace87ff0e2");
        protected override Bitmap Icon => Properties.Resources.vgd;
    }
}
