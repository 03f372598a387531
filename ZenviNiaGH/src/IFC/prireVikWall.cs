/*
 * Two Grasshopper components unpack an IFC wall and an IFC window into per-attribute outputs. Both
 * run the base step, read input 0 as their wrapper type and cast its Value. When that value is not
 * null they write outputs by index, so the order in RegisterOutputParams fixes those indices. The
 * wall reader also lists the wall's openings and asks the wall for its top outline, which fills
 * elevation, thickness and a uniform-thickness flag through ref arguments. The window reader
 * reports overall size, partitioning type and the first opening the window fills.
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
    /// Wall reader with ten outputs: identity and type at 0 to 4, outline-derived values at 5 to 8,
    /// and openings at 9.
    /// </summary>
    public class prireVikWall : prireVikImportComponent
    {
        public prireVikWall() : base("Wall", "IFCWall", "Retrieve properties of an IFCWall", CategoryName.Name(), SubCategoryName.Cat2())
        {
            Hidden = true;
        }

        /// <summary>
        /// Quarternary exposure places this component in the fourth toolbar section, next to the
        /// window reader.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "Wall", "Wall", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsTypedBy", "IsTypedBy", "IsTypedBy", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "Predefined Type", "Predefined Type", GH_ParamAccess.item);

            pManager.AddCurveParameter("OutlineTop", "OutlineTop", "OutlineTop", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "Elevation", "Elevation", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "Thickness", "Thickness", GH_ParamAccess.item);

            pManager.AddBooleanParameter("DiffControl", "DiffControl", "DiffControl", GH_ParamAccess.item);
            // Openings is the only list output, so SetDataList can write any number of openings in
            // a single solve.
            pManager.AddGeometryParameter("Openings", "Openings", "Openings", GH_ParamAccess.list );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCWall w = null;
            if (DA.GetData(0, ref w))
            {
                IfcWall wall = (IfcWall)w.Value;
                if (wall != null)
                {
                    DA.SetData(0, new GH_String(wall.GlobalId));
                    DA.SetData(1, new GH_String(wall.Name));
                    DA.SetData(2, new GH_String(wall.Description));
                    if (wall.IsTypedBy != null)
                        DA.SetData(3, new GH_IFCTypeProduct(wall.IsTypedBy.RelatingType as IfcTypeProduct));
                    DA.SetData(4, new GH_String(wall.PredefinedType.ToString()));

                    // These are the starting values handed to GetTopOutline by reference. Only
                    // their values after the call are used, and only when the call returns a
                    // curve.
                    double maxThickness = 0;
                    double elev = 0;
                    double minThickness = 0;
                    
                    bool unifiedThickness = true;
                    // Openings are written before the outline step and independently of it, so
                    // they still appear when the outline fails. OfType drops relationships whose
                    // RelatedOpeningElement is not an IfcOpeningElement, and with no relationships
                    // output 9 stays empty.
                    if(wall.mHasOpenings.Count>0)
                        DA.SetDataList(9, wall.mHasOpenings.Select(a =>a.RelatedOpeningElement).OfType<IfcOpeningElement>().Select(a=>new GH_IFCOpeningElement(a)));
                    // The tolerance comes from the wall's own database, so outline extraction
                    // follows that model's tolerance setting.
                    Rhino.Geometry.Curve outline = wall.GetTopOutline(ref minThickness, ref maxThickness, ref elev, ref unifiedThickness, wall.Database.Tolerance);
                    // When no curve is returned, outputs 5 to 8 stay empty and a warning is shown
                    // instead.
                    if(outline!=null)
                    {
                        DA.SetData(5, outline);
                        DA.SetData(6, elev);
                        DA.SetData(7, maxThickness);
                        // For a wall with thicknesses between 200 and 300, Thickness gets 300 and
                        // DiffControl the unified flag (false).
                        DA.SetData(8, unifiedThickness);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error extracting envelope from Ifc Wall ");
                }
            }
        }
        public override Guid ComponentGuid => new Guid("d473e60e-9592-4723-a418-b7a0c92607f9");
        protected override Bitmap Icon => Properties.Resources.vdg;
    }

    /// <summary>
    /// Window reader with nine outputs: identity and type, overall size, partitioning type and the
    /// opening that the window fills.
    /// </summary>
    public class prireVikWindow : prireVikImportComponent
    {
        public prireVikWindow() : base("Window", "IFCWindow", "Retrieve propertiies and the geometry associated with an IfcWindow", CategoryName.Name(), SubCategoryName.Cat2())
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Window", "Window", "Window", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalID", "GlobalID", "GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsTypedBy", "IsTypedBy", "IsTypedBy", GH_ParamAccess.item);
            pManager.AddTextParameter("Predefined Type", "Predefined Type", "Predefined Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Overall Height", "Overall Height", "Overall Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Overall Width", "Overall Width", "Overall Width", GH_ParamAccess.item);
            pManager.AddTextParameter("Partitioning Type", "Partitioning Type", "Partitioning Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("FillsVoids", "FillsVoids", "FillsVoids", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCWindow w = null;
            if (DA.GetData(0, ref w))
            {
                IfcWindow window = (IfcWindow)w.Value;
                if (window != null)
                {
                    DA.SetData(0, new GH_String(window.GlobalId));
                    DA.SetData(1, new GH_String(window.Name));
                    DA.SetData(2, new GH_String(window.Description));
                    if (window.IsTypedBy != null)
                        DA.SetData(3, new GH_IFCTypeProduct(window.IsTypedBy.RelatingType as IfcTypeProduct));
                    // A USERDEFINED predefined type is replaced by the window's object type text,
                    // so a user-defined window shows its own label. Every other value is output as
                    // its enum name.
                    DA.SetData(4, new GH_String(window.PredefinedType == IfcWindowTypeEnum.USERDEFINED ? window.mObjectType : window.PredefinedType.ToString()));
                    // Height and width are the stored overall dimensions, output as they are, with
                    // no conversion.
                    DA.SetData(5, new GH_Number(window.mOverallHeight));
                    DA.SetData(6, new GH_Number(window.mOverallWidth));
                    DA.SetData(7, new GH_String(window.mPartitioningType.ToString()));
                    // The test is made on the field mFillsVoids, but the value is read
                    // through the FillsVoids property. The output is a one-item list because the
                    // parameter is registered with item access.
                    if (window.mFillsVoids.Count > 0)
                        DA.SetDataList(8, new List<GH_IFCOpeningElement>() {new GH_IFCOpeningElement(window.FillsVoids.First().RelatingOpeningElement) });
                }
            }
        }
        public override Guid ComponentGuid => new Guid("ca0edd79-21e5-4a72-9ed4-9cc1fa415fb2");
        protected override Bitmap Icon => Properties.Resources.vdh;
    }
}
