/*
 * Declares the enum parameter used for light fixture types and a component that builds an IFC
 * light fixture type from a predefined type integer, a representation map, a name and optional
 * material, GUID, description, tag and element type. SolveInstance reads inputs by the indices
 * RegisterInputParams assigns, so their order is shared. The integer is cast to the local enum,
 * and its name is parsed into IfcLightFixtureTypeEnum. The type is created against the shared
 * database, given the material and representation map, handed to setData and output wrapped in
 * GH_IFCTypeProduct.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Rhino.Geometry.Collections;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;
using System.Runtime.Remoting;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Also serves the Type input of ggCreateIFCLightFixtureElement, so a change to the enum it is
    /// typed on reaches both components.
    /// </summary>
    public class ParamIfcLightFixtureType : ggEnumParam<ggCreateIFCLightFixtureType.LightFixtureTypeEnum> 
    {
        public ParamIfcLightFixtureType() : base() { }
        public override Guid ComponentGuid {  get { return new Guid("2C6C710F-078B-40E9-8207-AEF79EFCEE07"); } }
    }
    public class ggCreateIFCLightFixtureType : ggGuidCompIFC
    {
        public ggCreateIFCLightFixtureType() : base("IfcLightFixtureType", "IFC_LIGHTFIXTURETYPE", "Creates a IFCLightFixtureType entity.", ggRhinoPlugIn.PlugIn, ggRhinoPlugIn.prireVikCategory + ggRhinoPlugIn.ggTypeProductsSubDir)
        {
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcLightFixtureType objectT = new ParamIfcLightFixtureType();
            // Seeds the parameter with the single integer 3, which is
            // NOTDEFINED in the local enum.
            objectT.PersistentData.Append(new GH_Integer(3));
            int iMapInd = pManager.AddParameter(objectT, "PredefinedType", "PT", "IfcLightFixtureTypeEnum assignment", GH_ParamAccess.item);

            int iLinetInd = pManager.AddGenericParameter("RepresentationMap", "RM", "RepresentationMap", GH_ParamAccess.item);

            int i = pManager.AddGenericParameter("Material", "M", "IfcMaterial", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "Guid", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name attribute", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description Attribute", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Material Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "ET", "Material Type", GH_ParamAccess.item, "");

            // With eight inputs, ParamCount - 1, - 2 and - 3 are ElementType (7), Tag (6) and
            // Description (5); together with Material (i = 2) and GUID (3) they become optional,
            // leaving PredefinedType, RepresentationMap and Name required.
            pManager[i].Optional = pManager[3].Optional = pManager[pManager.ParamCount - 1].Optional = pManager[pManager.ParamCount - 2].Optional = pManager[pManager.ParamCount - 3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCType", "IFCT", "IFC Material", GH_ParamAccess.item);
        }
        /// <summary>
        /// Values are fixed explicitly because both the seeded default 3 and incoming integers are
        /// cast to this enum by value.
        /// </summary>
        public enum LightFixtureTypeEnum
        {
            POINTSOURCE = 0,
            DIRECTIONSOURCE = 1,
            USERDEFINED = 2,
            NOTDEFINED = 3,
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int iType = 0;
            // All work is gated on reading the type integer; a failed read leaves the output
            // unset.
            if (DA.GetData(0, ref iType))
            {
                GH_IFCRepresentationMap ifcReprMap = null;
                if (!DA.GetData(1, ref ifcReprMap))
                    return;
                GH_IFCMaterial ifcMat = null;
                IfcMaterial mat = null;
                // Material is optional, so mat stays null when it is not connected and is passed
                // to SetMaterial as null.
                if (DA.GetData(2, ref ifcMat))
                    mat = ifcMat.Value as IfcMaterial;
                string guid = "", name = "", description = "", tag = "", elemType = "";
                DA.GetData(3, ref guid);
                // Name is the last required input; a missing name aborts after the earlier reads.
                if (!DA.GetData(4, ref name))
                    return;
                DA.GetData(5, ref description);
                DA.GetData(6, ref tag);
                DA.GetData(7, ref elemType);

                IfcLightFixtureTypeEnum enumType = IfcLightFixtureTypeEnum.NOTDEFINED;
                LightFixtureTypeEnum eType = LightFixtureTypeEnum.NOTDEFINED;
                try
                {
                    eType = (LightFixtureTypeEnum)iType;
                    // For example 0 casts to POINTSOURCE, whose name is parsed into
                    // IfcLightFixtureTypeEnum.
                    Enum.TryParse(eType.ToString(), out enumType);
                }
                catch (Exception) { }
                // Unlike the element components, the GUID input is passed to getGuid, and the
                // optional text inputs default to empty strings.
                IfcLightFixtureType ifcpt = new IfcLightFixtureType(belvaFenPriority.Instance.Database, name, enumType) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = elemType }; ifcpt.SetMaterial(mat);
                // The connected map is cast to IfcRepresentationMap before being added to the
                // type's maps.
                ifcpt.RepresentationMaps.Add(ifcReprMap.Value as IfcRepresentationMap);
                GH_IFCTypeProduct ghType = new GH_IFCTypeProduct(ifcpt);
                setData(ifcpt);
                DA.SetData(0, ghType);
            }
            return;
        }
        
        public override Guid ComponentGuid {  get { return new Guid("D2A701F2-335E-45E8-8D46-BE4A438871E7"); } }
    
        
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IFCLIGHTFIXTURETYPE; } }
    }
}
