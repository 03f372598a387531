/*
 * Unpacks an IFC grid into separate Grasshopper outputs. SolveInstance reads the one input as a
 * GH_IFCGrid and casts its value to IfcGrid. It then writes seven outputs, whose indices follow
 * the order they are registered in RegisterOutputParams: three text items, three lists of wrapped
 * grid axes and one text item for the grid type. If the input is missing or its value is null,
 * every output stays empty.
 */
using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class prireVikGrid : prireVikImportComponent
    {
        public prireVikGrid()
          : base("IfcGrid", "Grid", "prireVikGrid\nThis component retrieves IfcGrid from input data", CategoryName.Name(), SubCategoryName.Name().Replace("0", "3"))
        {
            // Hidden turns off this component's preview in the Rhino viewport.
            this.Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.vbo), global::System.String.Concat(global::strings.cs.vgc), global::System.String.Concat(global::strings.cs.vbo), GH_ParamAccess.item);

        }
        /// <summary>
        /// SolveInstance writes to these outputs by position. Reordering these calls without
        /// changing the SetData indices would send values to the wrong outputs.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.tba), global::System.String.Concat(global::strings.cs.tbs), global::System.String.Concat(global::strings.cs.tba), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.tbq), global::System.String.Concat(global::strings.cs.tbi), global::System.String.Concat(global::strings.cs.tbg), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.tbh), global::System.String.Concat(global::strings.cs.tby), global::System.String.Concat(global::strings.cs.tbh), GH_ParamAccess.item);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.tbz), global::System.String.Concat(global::strings.cs.tbj), global::System.String.Concat(global::strings.cs.tbz), GH_ParamAccess.list);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.tbk), global::System.String.Concat(global::strings.cs.tcd), global::System.String.Concat(global::strings.cs.tbk), GH_ParamAccess.list);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.tbl), global::System.String.Concat(global::strings.cs.bhn), global::System.String.Concat(global::strings.cs.tbl), GH_ParamAccess.list);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.tbw), global::System.String.Concat(global::strings.cs.tbx), global::System.String.Concat(global::strings.cs.gde), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGrid goo = null;
            if (DA.GetData(0, ref goo))
            {
                ZenviNia.Ifc.IfcGrid rc = (ZenviNia.Ifc.IfcGrid)goo.Value;
                if (rc != null)
                {
                    DA.SetData(0, new GH_String(rc.GlobalId));
                    DA.SetData(1, new GH_String(rc.Name));
                    DA.SetData(2, new GH_String(rc.Description));
                    // Each axis collection is copied to a list, and each axis is wrapped in its
                    // own GH_IFCGridAxis. An empty collection gives an empty list output: a grid
                    // with no W axes leaves output 5 empty.
                    DA.SetDataList(3, rc.UAxes.ToList().ConvertAll(a => new GH_IFCGridAxis(a)));
                    DA.SetDataList(4, rc.VAxes.ToList().ConvertAll(a => new GH_IFCGridAxis(a)));
                    DA.SetDataList(5, rc.WAxes.ToList().ConvertAll(a => new GH_IFCGridAxis(a)));
                    // For a USERDEFINED grid the free text from mObjectType is output instead of
                    // the enum name. Any other type is output as its enum member name via
                    // ToString.
                    DA.SetData(6, rc.PredefinedType == ZenviNia.Ifc.IfcGridTypeEnum.USERDEFINED ? rc.mObjectType : rc.PredefinedType.ToString());
                }
            }
        }

        /// <summary>
        /// Grasshopper keys saved files to this GUID, so the string it comes from must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::strings.cs.gdf);

        protected override Bitmap Icon => global::ZenviNia.Properties.Resources.vdc;
    }
}
