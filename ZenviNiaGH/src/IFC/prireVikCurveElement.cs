/*
 * Takes any IfcElement from a Grasshopper wrapper and outputs its identity strings, related type,
 * axis curve, direction and material, with no predefined-type output. SolveInstance follows the
 * same path as the column and member components. It runs the base solve, unwraps and casts the
 * input, and writes outputs by index in declaration order. It then asks the inherited GetAxisCurve
 * for a curve and placement plane, and stops with a warning when no curve comes back.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>Component deriving from prireVikImportComponent</summary>
    public class prireVikCurveElement : prireVikImportComponent
    {
        /// <summary>Instantiator prireVikCurveElement class instance</summary>
        public prireVikCurveElement() : base(@"prireVik IfcCurveElement", "CurveElement", "Imports IfcElement for use in decomposing ShapeModels", CategoryName.Name(), SubCategoryName.Cat3() + "i")
        {
            // Hides the geometry preview in the viewport; the outputs are still computed.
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
            // SolveInstance reads this input as a GH_IFCElement wrapper, so any IfcElement subtype
            // that the wrapper holds gets through the cast.
            pManager.AddGeometryParameter("IfcCurveBox", "Box", "3D plane representing IfcCurveBox, typically from prireVikInfo axis", GH_ParamAccess.item);
        }
        /// <summary>Standard method to add output parameters</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The outputs are indexed 0 to 6 in this order; having no PredefinedType slot shifts
            // Explicit, Direction and Material one index lower than in the column and member
            // components.
            pManager.AddTextParameter("GUID", "GUID", "IfcRoot.GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IfcRoot.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IfcRoot.Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "IfcRelDefinesByType.RelatingType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Explicit", "Explicit", "Explicit line item if included in IFC", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "Direction", "Extrusion direction", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "IfcRelAssociatesMaterial.RelatingMaterial", GH_ParamAccess.item);
        }
        /// <summary>Standard method to solve instance</summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before the input is checked.
            base.SolveInstance(DA);

            GH_IFCElement GH_Slab = null;
            if (!DA.GetData(0, ref GH_Slab))
                return;
            // The cast succeeds for every IfcElement subtype and gives null otherwise, which ends
            // the solve silently.
            ZenviNia.Ifc.IfcElement element = GH_Slab.Value as ZenviNia.Ifc.IfcElement;
            if (element == null)
                return;
            DA.SetData(0, new GH_String(element.GlobalId));
            DA.SetData(1, new GH_String(element.Name));
            DA.SetData(2, new GH_String(element.Description));
            // The type goes through the static Convert rather than a constructor; a relating type
            // that is not an IfcElementType reaches Convert as null, and without IsTypedBy output
            // 3 stays empty.
            if (null != element.IsTypedBy)
                DA.SetData(3, GH_IFCElementType.Convert(element.IsTypedBy.RelatingType as ZenviNia.Ifc.IfcElementType));
            // pln starts as Plane.Unset and is passed by ref so GetAxisCurve can return the plane
            // that goes with the curve.
            Rhino.Geometry.Plane pln = Rhino.Geometry.Plane.Unset;
            Rhino.Geometry.Curve c = GetAxisCurve(element, ref pln);
            if (null != c)
                DA.SetData(4, c);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Element without geometry");
                // The early return leaves Direction and Material empty for elements without an
                // axis curve.
                return;
            }
            // The Y axis of the returned plane is output as the direction.
            DA.SetData(5, new GH_Vector(pln.YAxis));
            DA.SetData(6, GH_IFCMaterial.Convert(element.MaterialSelect));
        }
        /// <summary>Reimplements base class property, simply returns new Guid</summary>
        public override System.Guid ComponentGuid
        {
            // This fixed GUID identifies the component in saved definitions and must stay
            // unchanged.
            get { return new Guid("63365307-cb65-4d25-a8ce-fe11f8cfb2ab"); }
        }
        /// <summary>Reimplements base class property, simply returns Resources.vgb</summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vgb; }
        }
    }
}
