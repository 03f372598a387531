/*
 * Unpacks one IFC beam, received as a Grasshopper beam wrapper, into eight outputs: identity text,
 * its beam type, its predefined type, an axis curve, a lateral axis vector and its material.
 * SolveInstance reads input 0, casts the wrapped value to IfcBeam and writes each output by the
 * index at which RegisterOutputParams added it. The component is created hidden and placed in the
 * quarternary exposure group.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikBeam : prireVikImportComponent
    {
        public prireVikBeam()
          : base("prireVikBeam", "Beam", nameof(IfcBeam), "IFC", "Object Data") { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Beam", "Beam", "Elements objects must be " + nameof(GH_IFCMember), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Guid", "Guid", "Globally Unique Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Optional name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Optional description", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsTypedBy", "IsTypedBy", "", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "", GH_ParamAccess.item);
            pManager.AddCurveParameter("Axis", "Axis", "Centre line of beam", GH_ParamAccess.item);
            pManager.AddVectorParameter("LateralAxis", "LateralAxis", "Axis for aligning beam sections", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Material", nameof(IfcMaterial), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCBeam ghBeam = null;
            // When input 0 has no beam, nothing is written. The base SolveInstance has already run
            // by this point.
            if (!DA.GetData(0, ref ghBeam))
                return;
            // The wrapped value is cast directly, so it must be an IfcBeam or null. Null ends the
            // solve with every output unset.
            IfcBeam ifcBeam = (IfcBeam)ghBeam.Value;
            if (ifcBeam == null)
                return;
            DA.SetData(0, new GH_String(ifcBeam.GlobalId));
            DA.SetData(1, new GH_String(ifcBeam.Name));
            DA.SetData(2, new GH_String(ifcBeam.Description));
            // Without a typing relationship, output 3 stays empty. Otherwise its relating type is
            // cast to IfcBeamType before it is wrapped.
            if (ifcBeam.IsTypedBy != null)
            {
                DA.SetData(3, new GH_IFCBeamType((IfcBeamType)ifcBeam.IsTypedBy.RelatingType));
            }
            DA.SetData(4, new GH_String(ifcBeam.PredefinedType.ToString()));
            // The plane starts unset and is filled by GetAxisCurve alongside the curve; its Y axis
            // becomes the lateral axis output.
            Plane plane = Plane.Unset;
            Curve curve = GetAxisCurve(ifcBeam, ref plane);
            // Returning here leaves outputs 5, 6 and 7 unset, so a beam without an axis also gets
            // no lateral axis and no material.
            if (curve == null)
            {
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No curve defined");
                return;
            }
            DA.SetData(5, curve);
            DA.SetData(6, new GH_Vector(plane.YAxis));
            // The whole MaterialSelect goes through GH_IFCMaterial.Convert rather than being
            // narrowed to a single IfcMaterial first.
            DA.SetData(7, GH_IFCMaterial.Convert(ifcBeam.MaterialSelect));
        }

        /// <summary>
        /// Grasshopper matches saved components to this class by this Guid, so changing it stops
        /// existing definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("0B156C82-4415-4561-9A1D-E3AD94219B6D"); } }
        protected override System.Drawing.Bitmap Icon { get => Properties.Resources.vgb; }
    }
}
