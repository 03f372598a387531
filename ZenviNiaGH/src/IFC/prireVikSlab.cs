/*
 * Takes one IfcSlab from a Grasshopper wrapper and outputs its identity strings, related type and
 * predefined type, then a top perimeter curve with its depth, and the openings cut into it.
 * SolveInstance runs the base solve, unwraps and casts the input, and writes outputs by index in
 * declaration order. The slab itself computes the perimeter, using the tolerance of its own
 * database. A missing perimeter only raises a warning, so the depth and openings are still
 * written.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>Component deriving from prireVikImportComponent</summary>
    public class prireVikSlab : prireVikImportComponent
    {
        /// <summary>Instantiator prireVikSlab class instance</summary>
        public prireVikSlab() : base(@"prireVik IfcSlab", "Slab", "Imports IfcSlab for use in decomposing ShapeModels", CategoryName.Name(), SubCategoryName.Cat3() + "i")
        {
            // Hides the viewport preview; the outputs are still computed.
            Hidden = true;
        }
        /// <summary>Reimplements base class establishing where component exists on Ribbon, in this case the quarternary section</summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }

        /// <summary>Standard method to add. input parameters</summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads this input as a GH_IFCSlab wrapper.
            pManager.AddGeometryParameter("IfcSlab", "IfcSlab", "IfcSlab", GH_ParamAccess.item);
        }
        /// <summary>Standard method to add output parameters</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs 0 to 7 follow this order; Opening is the only list output.
            pManager.AddTextParameter("GUID", "GUID", "IfcRoot.GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IfcRoot.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IfcRoot.Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "IfcRelDefinesByType.RelatingType", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "IfcSlab.PredefinedType", GH_ParamAccess.item);
            pManager.AddCurveParameter("TopPerimeter", "Perimeter", "Perimeter at top of wall", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "Height", "IfcBoundingBox.Height", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Opening", "Opening", "Openings", GH_ParamAccess.list);
        }
        /// <summary>Standard method to solve instance</summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before the input is checked.
            base.SolveInstance(DA);

            GH_IFCSlab GH_Slab= null;
            if (!DA.GetData(0, ref GH_Slab))
                return;
            // A wrapped entity that is not an IfcSlab becomes null and ends the solve silently.
            ZenviNia.Ifc.IfcSlab slab = GH_Slab.Value as ZenviNia.Ifc.IfcSlab;
            if (slab == null)
                return;
            DA.SetData(0, new GH_String(slab.GlobalId));
            DA.SetData(1, new GH_String(slab.Name));
            DA.SetData(2, new GH_String(slab.Description));
            // The relating type is wrapped as the general IfcTypeProduct; without IsTypedBy output
            // 3 stays empty.
            if (null != slab.IsTypedBy)
                DA.SetData(3, new GH_IFCTypeProduct(slab.IsTypedBy.RelatingType as ZenviNia.Ifc.IfcTypeProduct));
            DA.SetData(4, new GH_String(slab.PredefinedType.ToString()));
            // depth starts at 0 and is passed by ref, so output 6 gets whatever value
            // GetTopPerimeter leaves in it.
            double depth = 0;
            // The tolerance comes from the database the slab belongs to, not from the Rhino
            // document.
            Rhino.Geometry.Curve perimeter = slab.GetTopPerimeter(ref depth, slab.Database.Tolerance);
            // Unlike the axis-based components, a null perimeter only warns and does not return.
            if (null != perimeter)
                DA.SetData(5, perimeter);
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Bad boundary definition " + slab.ToString());
            // Height is written whether or not a perimeter was found.
            DA.SetData(6, depth);
            // Each opening relation gives its RelatedOpeningElement, and OfType drops nulls and
            // anything that is not an IfcOpeningElement. For example, three relations with one
            // non-opening target produce two items.
            if(slab.mHasOpenings.Count > 0)
                DA.SetDataList(7, slab.mHasOpenings.Select(x => x.RelatedOpeningElement).OfType<ZenviNia.Ifc.IfcOpeningElement>().Select(x => new GH_IFCOpeningElement(x)));
        }
        /// <summary>Reimplements base class property, simply returns new Guid</summary>
        public override System.Guid ComponentGuid
        {
            // This fixed GUID identifies the component in saved definitions and must stay
            // unchanged.
            get { return new Guid("a2a864f7-2129-43b5-9fa2-64df1d67bbd3"); }
        }
        /// <summary>Reimplements base class property, simply returns Resources.vde</summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vde; }
        }
    }
}
