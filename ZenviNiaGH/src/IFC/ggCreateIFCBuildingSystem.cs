/*
 * Builds an IFC built-system entity from a spatial element, a type index and optional text fields,
 * and outputs it wrapped as a group. SolveInstance reads the text inputs, then needs input 0 to
 * resolve to a spatial element and input 1 to give an integer. The integer picks a member of the
 * nested BuildingSystemTypeEnum, whose name is then matched against IfcBuiltSystemTypeEnum. The
 * new entity is both set on the output and passed to the base class's setData.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBuildingSystem : ggGuidCompIFC
    {
        public ggCreateIFCBuildingSystem() : base(GetDescriptor(114), 114, 51, GroupBrandName, GroupSubName)
        {
            // Hidden is set to true, so the component is not shown on the canvas by default.
            Hidden = true;
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddGeometryParameter("Location", "Location", "Location", GH_ParamAccess.item);
            // The same enum names feed both the description text and the named values on the next
            // line, so the integer choices follow the order of BuildingSystemTypeEnum.
            index = pManager.AddIntegerParameter("Type", "Type", "Type : " + ggGHBasic.ListPaths(System.Enum.GetNames(typeof(BuildingSystemTypeEnum))), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, System.Enum.GetNames(typeof(BuildingSystemTypeEnum)));
            pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "Building System");
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "LongName", "LongName", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "ObjectType", "ObjectType", GH_ParamAccess.item, "");
            // Inputs 6 and 7 both give the ObjectType; input 7 wins when both are set.
            pManager.AddTextParameter("Object Type", "ObjType", "Object type of the system", GH_ParamAccess.item, "");
            Grasshopper.Kernel.IGH_Param n0 = pManager[0], n1 = pManager[1], n2 = pManager[2], n3 = pManager[3], n4 = pManager[4], n5 = pManager[5], n6 = pManager[6], n7 = pManager[7];
            // Inputs 0 (Location) and 1 (Type) stay required; everything else may be left empty.
            n2.Optional = n3.Optional = n4.Optional = n5.Optional = n6.Optional = n7.Optional = true;

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(GH_IFCGroup.Name, GH_IFCGroup.Nickname, GH_IFCGroup.Name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string g = "", n = "", d = "", ll = "", ty = "", ot = "";
                DA.GetData(3, ref n);
                DA.GetData(4, ref d);
                DA.GetData(5, ref ll);
                DA.GetData(6, ref ty);
                DA.GetData(7, ref ot);
                DA.GetData(2, ref g);
                GH_IFCSpatialElement se = null;
                // The Location input is read as a spatial element; when it does not resolve to
                // one, GetData returns false and nothing is output.
                if (DA.GetData(0, ref se))
                {
                    IfcBuiltSystemTypeEnum predefinedType = IfcBuiltSystemTypeEnum.NOTDEFINED;
                    BuildingSystemTypeEnum elementType = BuildingSystemTypeEnum.NOTDEFINED;
                    int index = 0;
                    if (DA.GetData(1, ref index))
                    {
                        try
                        {
                            // The conversion goes by member name and not by number, so the two
                            // enums need not share an order: index 7 gives FOUNDATION, and
                            // "FOUNDATION" is then looked up in IfcBuiltSystemTypeEnum.
                            elementType = (BuildingSystemTypeEnum)index;
                            System.Enum.TryParse(elementType.ToString(), out predefinedType);
                        }
                        catch (Exception e)
                        { }
                        // With ot = "" and ty = "Pipe", ObjectType becomes "Pipe".
                        IfcBuiltSystem ew = new IfcBuiltSystem((IfcSpatialElement)se.Value, n, predefinedType) { Guid = getGuid( g), Description = d, ObjectType = string.IsNullOrEmpty(ot) ? ty : ot, mLongName=ll };
                        DA.SetData(0, new GH_IFCGroup(ew));
                        setData(ew);
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception in the solve is reported as an error message that includes the
                // stack trace, and no output is set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error building building system : " + e.Message + e.StackTrace);
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("8aedc21e-549e-4a43-affd-050f74f955aa"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.prireVikBuildingSystem; }
        }
        /// <summary>
        /// The position of each member is its integer value on the Type input, for example 0 is
        /// NOTDEFINED and 2 is REINFORCING.
        /// </summary>
        public enum BuildingSystemTypeEnum { NOTDEFINED, USERDEFINED, REINFORCING, MOORING, OUTERSHELL, TRACKCIRCUIT, EROSIONPREVENTION, FOUNDATION, LOADBEARING, SHADING, FENESTRATION, MOORINGSYSTEM, TRANSPORT, PRESTRESSING }
    }
}
