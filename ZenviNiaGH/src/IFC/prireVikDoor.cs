/*
 * Takes one IfcDoor from a Grasshopper wrapper and outputs its identity strings, related type and
 * predefined type, then its overall height and width, its operation type, and the opening it
 * fills. Unlike the axis-based components it reads no geometry. It writes each value by index
 * straight from the door's fields. The only branches are a missing type relation, a user-defined
 * predefined type, and whether any fills-void relation exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>Component deriving from prireVikImportComponent</summary>
    public class prireVikDoor : prireVikImportComponent
    {
        /// <summary>Instantiator prireVikDoor class instance</summary>
        public prireVikDoor() : base(@"prireVik IfcDoor", "IfcDoor", "Imports IfcDoor for use in decomposing ShapeModels", CategoryName.Name(), SubCategoryName.Cat3() + "i")
        {
            // Hides the geometry preview in the viewport while the outputs are still computed.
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
            // SolveInstance reads this input as a GH_IFCDoor wrapper.
            pManager.AddGeometryParameter("IfcPlanarBox", "Box", "3D plane representing IfcPlanarBox, typically from prireVikInfo axis", GH_ParamAccess.item);
        }
        /// <summary>Standard method to add output parameters</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output order sets the SetData indices 0 to 8, with GUID at 0 and OpeningElement
            // at 8.
            pManager.AddTextParameter("GUID", "GUID", "IfcRoot.GlobalID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IfcRoot.Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "IfcRoot.Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "Type", "IfcRelDefinesByType.RelatingType", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PredefinedType", "IfcDoor.PredefinedType", GH_ParamAccess.item);
            pManager.AddNumberParameter("OverallHeight", "OverallHeight", "IfcDoor.OverallHeight", GH_ParamAccess.item);
            pManager.AddNumberParameter("OverallWidth", "OverallWidth", "IfcDoor.OverallWidth", GH_ParamAccess.item);
            pManager.AddTextParameter("OperationType", "OperationType", "IfcDoor.OperationType", GH_ParamAccess.item);
            pManager.AddGenericParameter("OpeningElement", "OpeningElement", "IfcOpeningElement that this door fills", GH_ParamAccess.item);
        }
        /// <summary>Standard method to solve instance</summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs first, regardless of what is connected.
            base.SolveInstance(DA);

            GH_IFCDoor GH_Door = null;
            if (!DA.GetData(0, ref GH_Door))
                return;
            // A wrapped entity that is not an IfcDoor becomes null and ends the solve silently.
            ZenviNia.Ifc.IfcDoor door = GH_Door.Value as ZenviNia.Ifc.IfcDoor;
            if (door == null)
                return;
            DA.SetData(0, new GH_String(door.GlobalId));
            DA.SetData(1, new GH_String(door.Name));
            DA.SetData(2, new GH_String(door.Description));
            // The relating type is wrapped as the general IfcTypeProduct, so any product type
            // passes; without IsTypedBy the Type output stays empty.
            if (null != door.IsTypedBy)
                DA.SetData(3, new GH_IFCTypeProduct(door.IsTypedBy.RelatingType as ZenviNia.Ifc.IfcTypeProduct));
            // For USERDEFINED the text comes from mObjectType instead of the enum name. For
            // example, mObjectType "Revolving" outputs "Revolving", while DOOR outputs "DOOR".
            DA.SetData(4, new GH_String((door.PredefinedType == ZenviNia.Ifc.IfcDoorTypeEnum.USERDEFINED) ? door.mObjectType : door.PredefinedType.ToString()));
            // Height and width are output exactly as stored, with no unit conversion here.
            DA.SetData(5, new GH_Number(door.mOverallHeight));
            DA.SetData(6, new GH_Number(door.mOverallWidth));
            // The operation type is output as its enum name.
            DA.SetData(7, new GH_String(door.mOperationType.ToString()));
            // Only the first fills-void relation is used; a door with none leaves output 8 empty.
            if (door.mFillsVoids.Count > 0)
                DA.SetDataList(8, new List<GH_IFCOpeningElement>() { new GH_IFCOpeningElement(door.mFillsVoids.First().RelatingOpeningElement) as GH_IFCOpeningElement });
        }
        /// <summary>Reimplements base class property, simply returns new Guid</summary>
        public override System.Guid ComponentGuid
        {
            get { return new Guid("3b71376c-ef5b-49c5-a264-7c16ee1c07a6"); }
        }
        /// <summary>Reimplements base class property, simply returns Resources.vgf</summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vgf; }
        }
    }
}
