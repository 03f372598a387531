/*
 * Unpacks an IFC space boundary relation into Grasshopper outputs. SolveInstance reads the generic
 * input as a GH_IFCRelSpaceBoundary. It writes the identity strings, the bounding space, the
 * bounded element, the connection geometry, and the two boundary-kind enums as text. Boundaries of
 * the 1st- or 2nd-level subtypes also yield the linked boundaries those subtypes carry. Each
 * optional output is left empty when its source is null or of a type not handled here.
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
    public class prireVikSpaceBoundary : prireVikImportComponent
    {
        /// <summary>
        /// Each '0' in the shared subcategory name becomes '3', the same substitution used by the
        /// grid and port components.
        /// </summary>
        public prireVikSpaceBoundary()
          : base("IfcSpaceBoundary", "Space\nBoundary", "prireVikSpaceBoundary\nThis component retrieves IfcSpaceBoundary from input data", CategoryName.Name(), SubCategoryName.Name().Replace("0", "3"))
        {
            this.Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.cvn), global::System.String.Concat(global::strings.cs.cvt), global::System.String.Concat(global::strings.cs.cvu), GH_ParamAccess.item);

        }
        /// <summary>
        /// The ten outputs are written by position in SolveInstance, so their order here must match
        /// the indices used there.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.cwb), global::System.String.Concat(global::strings.cs.cwg), global::System.String.Concat(global::strings.cs.cwf), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.cvv), global::System.String.Concat(global::strings.cs.cwa), global::System.String.Concat(global::strings.cs.cvz), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.cvw), global::System.String.Concat(global::strings.cs.cvx), global::System.String.Concat(global::strings.cs.cvw), GH_ParamAccess.item);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.cvr), global::System.String.Concat(global::strings.cs.cvs), global::System.String.Concat(global::strings.cs.cvy), GH_ParamAccess.item);
            pManager.AddGeometryParameter(global::System.String.Concat(global::strings.cs.cwe), global::System.String.Concat(global::strings.cs.cvj), global::System.String.Concat(global::strings.cs.cvj), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.cvo), global::System.String.Concat(global::strings.cs.cwg), global::System.String.Concat(global::strings.cs.cvp), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.cvl), global::System.String.Concat(global::strings.cs.cvi), global::System.String.Concat(global::strings.cs.cvk), GH_ParamAccess.item);
            pManager.AddTextParameter(global::System.String.Concat(global::strings.cs.tjp), global::System.String.Concat(global::strings.cs.cvi), global::System.String.Concat(global::strings.cs.tjq), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.tjr), global::System.String.Concat(global::strings.cs.tjl), global::System.String.Concat(global::strings.cs.tjl), GH_ParamAccess.item);
            pManager.AddGenericParameter(global::System.String.Concat(global::strings.cs.tkl), global::System.String.Concat(global::strings.cs.tko), global::System.String.Concat(global::strings.cs.tko), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRelSpaceBoundary goo = null;
            // If the input is missing or cannot be read as GH_IFCRelSpaceBoundary, GetData returns
            // false and all outputs stay empty.
            if (DA.GetData(0, ref goo))
            {
                ZenviNia.Ifc.IfcRelSpaceBoundary rc = (ZenviNia.Ifc.IfcRelSpaceBoundary)goo.Value;
                if (rc != null)
                {
                    DA.SetData(0, rc.GlobalId);
                    DA.SetData(1, rc.Name);
                    DA.SetData(2, rc.Description);
                    // RelatingSpace is tried first as IfcSpace and then as
                    // IfcExternalSpatialElement, and each gets its own wrapper. A value of any
                    // other type leaves output 3 empty.
                    ZenviNia.Ifc.IfcSpace space = rc.RelatingSpace as ZenviNia.Ifc.IfcSpace;
                    if (space != null)
                        DA.SetData(3, new GH_IFCSpace(space));
                    else
                    {
                        ZenviNia.Ifc.IfcExternalSpatialElement ese = rc.RelatingSpace as ZenviNia.Ifc.IfcExternalSpatialElement;
                        if (ese != null)
                            DA.SetData(3, new GH_IFCSpatialElement(ese));
                    }
                    if (rc.RelatedBuildingElement != null)
                        DA.SetData(4, GH_IFCElement.Convert(rc.RelatedBuildingElement));
                    // The connection geometry is wrapped as a plain GH_IFCEntity rather than
                    // through a type-specific Convert.
                    if (rc.ConnectionGeometry != null)
                        DA.SetData(5, new GH_IFCEntity(rc.ConnectionGeometry));
                    // Both boundary-kind enums are output as their member names via ToString.
                    DA.SetData(6, rc.mPhysicalOrVirtualBoundary.ToString());
                    DA.SetData(7, rc.mInternalOrExternalBoundary.ToString());
                    // Only a 1st-level boundary carries ParentBoundary, which output 8 wraps as
                    // another GH_IFCRelSpaceBoundary.
                    ZenviNia.Ifc.IfcRelSpaceBoundary1stLevel b1 = rc as ZenviNia.Ifc.IfcRelSpaceBoundary1stLevel;
                    if (b1 != null)
                        DA.SetData(8, new GH_IFCRelSpaceBoundary(b1.ParentBoundary));
                    // The 2nd-level cast is made on b1, not rc, so b2 is null whenever the
                    // 1st-level cast failed. A boundary that passes both casts fills outputs 8 and
                    // 9.
                    ZenviNia.Ifc.IfcRelSpaceBoundary2ndLevel b2 = b1 as ZenviNia.Ifc.IfcRelSpaceBoundary2ndLevel;
                    if (b2 != null)
                        DA.SetData(9, new GH_IFCRelSpaceBoundary(b2.CorrespondingBoundary));

                }
            }
        }

        /// <summary>
        /// Saved Grasshopper files refer to this component by this GUID, so the string it is built
        /// from must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::strings.cs.tkk);

        protected override Bitmap Icon => global::ZenviNia.Properties.Resources.vgd;
    }
}
