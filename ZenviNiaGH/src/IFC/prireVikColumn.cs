/*
 * Reads one IfcColumn passed in as a Grasshopper wrapper and spreads its attributes over eight
 * outputs: identity strings, the related type, the predefined type, an axis curve, a direction
 * vector and the material. SolveInstance first runs the base solve and then unwraps the input. It
 * writes outputs by index in the order RegisterOutputParams declares them, and stops early when
 * the input is missing, is not a column, or yields no axis curve. The axis curve and its placement
 * plane come from the inherited GetAxisCurve, and the plane's Y axis becomes the direction output.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>Component deriving from prireVikImportComponent</summary>
    public class prireVikColumn : prireVikImportComponent
    {
        /// <summary>Instantiator prireVikColumn class instance</summary>
        public prireVikColumn() : base(@"prireVik IfcColumn", "IfcColumn", "Imports IfcColumn for use in decomposing ShapeModels", CategoryName.Name(), SubCategoryName.Cat3() + "i")
        {
            // Hides the component's geometry preview in the viewport; its outputs are still
            // computed.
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
            // SolveInstance reads this input back as a GH_IFCColumn wrapper, not as plain Rhino
            // geometry.
            pManager.AddGeometryParameter("IfcColumn", "Ifc", "IfcColumn", GH_ParamAccess.item);
        }
        /// <summary>Standard method to add output parameters</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The order of these outputs fixes the indices used by DA.SetData in SolveInstance,
            // from GUID at 0 to Material at 7, so inserting or reordering a parameter means
            // renumbering every SetData call.
            pManager.AddTextParameter("GUID", "GUID", "IfcRoot.GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IfcRoot.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IfcRoot.Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "IfcRelDefinesByType.RelatingType", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "IfcColumn.PredefinedType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Geometry", "Explicit", "Explicit line item if included in IFC", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "Direction", "Extrusion direction", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "IfcRelAssociatesMaterial.RelatingMaterial", GH_ParamAccess.item);
        }
        /// <summary>Standard method to solve instance</summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before any input is read, so it runs even when the input turns
            // out to be empty or of the wrong kind.
            base.SolveInstance(DA);

            GH_IFCColumn GH_Column = null;
            // Returns with every output empty when nothing is connected or the item cannot be read
            // as a GH_IFCColumn.
            if (!DA.GetData(0, ref GH_Column))
                return;
            // The 'as' cast gives null for a wrapped entity that is not an IfcColumn, and the next
            // check turns that into a silent return.
            ZenviNia.Ifc.IfcColumn col = GH_Column.Value as ZenviNia.Ifc.IfcColumn;
            if (col == null)
                return;
            DA.SetData(0, new GH_String(col.GlobalId));
            DA.SetData(1, new GH_String(col.Name));
            DA.SetData(2, new GH_String(col.Description));
            // Without an IsTypedBy relation the Type output stays empty; a relating type that is
            // not an IfcColumnType is wrapped as null.
            if (null != col.IsTypedBy)
                DA.SetData(3, new GH_IFCColumnType(col.IsTypedBy.RelatingType as ZenviNia.Ifc.IfcColumnType));
            DA.SetData(4, new GH_String(col.PredefinedType.ToString()));
            // placement starts as Plane.Unset and is passed by ref so GetAxisCurve can hand back
            // the plane that goes with the curve.
            Rhino.Geometry.Plane placement = Rhino.Geometry.Plane.Unset;
            Rhino.Geometry.Curve c = GetAxisCurve(col, ref placement);
            if (null != c)
                DA.SetData(5, c);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Element without geometry");
                // Returning here leaves Direction and Material unset, even though the material
                // does not depend on geometry.
                return;
            }
            // Direction is the Y axis of the placement plane, not its normal.
            DA.SetData(6, new GH_Vector(placement.YAxis));
            DA.SetData(7, GH_IFCMaterial.Convert(col.MaterialSelect));
        }
        /// <summary>Reimplements base class property, simply returns new Guid</summary>
        public override System.Guid ComponentGuid
        {
            // Grasshopper matches saved components by this fixed GUID, so changing it breaks
            // existing definitions.
            get { return new Guid("F635A5EA-10D6-48fa-8AC2-A26B90584F95"); }
        }
        /// <summary>Reimplements base class property, simply returns Resources.vge</summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vge; }
        }
    }
}
