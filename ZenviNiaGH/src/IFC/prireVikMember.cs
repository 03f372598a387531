/*
 * Reads one IfcMember from a Grasshopper wrapper and outputs its identity strings, related type,
 * predefined type, axis curve, direction vector and material. SolveInstance runs the base solve
 * and then unwraps and casts the input. It writes outputs by index in the order
 * RegisterOutputParams declares them. The inherited GetAxisCurve supplies the curve and a
 * placement plane whose Y axis becomes the direction, and a missing curve ends the solve with a
 * warning before Direction and Material are written.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>Component deriving from prireVikImportComponent</summary>
    public class prireVikMember : prireVikImportComponent
    {
        /// <summary>Instantiator prireVikMember class instance</summary>
        public prireVikMember() : base(@"prireVik IfcMember", "Member", "Imports IfcMember entity, for use in decomposing ShapeModels", CategoryName.Name(), SubCategoryName.Cat3() + "i")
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
            // SolveInstance reads this input as a GH_IFCMember wrapper.
            pManager.AddGeometryParameter("IfcPlanarBox", "Box", "3D plane representing IfcPlanarBox, typically from prireVikInfo axis", GH_ParamAccess.item);
        }
        /// <summary>Standard method to add output parameters</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // These outputs are indexed 0 to 7 in this order, and every DA.SetData index below
            // depends on it.
            pManager.AddTextParameter("GUID", "GUID", "IfcRoot.GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IfcRoot.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IfcRoot.Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "IfcRelDefinesByType.RelatingType", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "IfcMember.PredefinedType", GH_ParamAccess.item);
            pManager.AddCurveParameter("Explicit", "Explicit", "Explicit line item if included in IFC", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "Direction", "Extrusion direction", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", "IfcRelAssociatesMaterial.RelatingMaterial", GH_ParamAccess.item);
        }
        /// <summary>Standard method to solve instance</summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs before the input is read, even if the input later proves empty.
            base.SolveInstance(DA);

            GH_IFCMember GH_Member = null;
            // Returns with every output empty when no item is connected or the item cannot be read
            // as a GH_IFCMember.
            if (!DA.GetData(0, ref GH_Member))
                return;
            // Any wrapped entity that is not an IfcMember casts to null and ends the solve
            // silently.
            ZenviNia.Ifc.IfcMember member = GH_Member.Value as ZenviNia.Ifc.IfcMember;
            if (member == null)
                return;
            DA.SetData(0, new GH_String(member.GlobalId));
            DA.SetData(1, new GH_String(member.Name));
            DA.SetData(2, new GH_String(member.Description));
            // The Type output stays empty without IsTypedBy; a relating type that is not an
            // IfcMemberType is wrapped as null.
            if (null != member.IsTypedBy)
                DA.SetData(3, new GH_IFCMemberType(member.IsTypedBy.RelatingType as ZenviNia.Ifc.IfcMemberType));
            // The predefined type is output as its enum name, USERDEFINED included, without
            // reading an object type.
            DA.SetData(4, new GH_String(member.PredefinedType.ToString()));
            // placement starts as Plane.Unset and is passed by ref so GetAxisCurve can return the
            // plane that goes with the curve.
            Rhino.Geometry.Plane placement = Rhino.Geometry.Plane.Unset;
            Rhino.Geometry.Curve c = GetAxisCurve(member, ref placement);
            if (null != c)
                DA.SetData(5, c);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Element without geometry");
                // Returning here leaves Direction and Material unset for members without an axis
                // curve.
                return;
            }
            // The direction is the Y axis of the placement plane.
            DA.SetData(6, new GH_Vector(placement.YAxis));
            DA.SetData(7, GH_IFCMaterial.Convert(member.MaterialSelect));
        }
        /// <summary>Reimplements base class property, simply returns new Guid</summary>
        public override System.Guid ComponentGuid
        {
            // Grasshopper matches saved components by this fixed GUID, so it must not change.
            get { return new Guid("cd125920-22c3-4312-9375-89cb56d57de4"); }
        }
        /// <summary>Reimplements base class property, simply returns Resources.vgb</summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vgb; }
        }
    }
}
