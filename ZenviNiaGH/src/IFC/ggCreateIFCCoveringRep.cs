/*
 * Creates an IFC covering from a representation item, a host product, an optional GlobalId, an
 * optional covering type and an optional material, and outputs it. The covering type arrives as an
 * index into the local CoveringTypeEnum and is mapped by name onto IfcCoveringTypeEnum. The step
 * ids of the shape and the covering gather in one list, which setData receives together with the
 * database.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCoveringRep : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCoveringRep()
          : base("prireVik.CreateIFCCoveringRep", "IfcCoveringRep", "Create IFC Covering with Representation", prireVik._ribbon, "Element")
        {
        }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "Global id as string guid.  If not set a new one will be generated", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Location", "L", "Location for element", GH_ParamAccess.item);
            ParamIfcCoveringType cvst = new ParamIfcCoveringType();
            cvst.AddNamedValues(Enum.GetNames(typeof(CoveringTypeEnum)));
            pManager.AddParameter(cvst, "CoveringType", "C", "CoveringType", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            // GlobalId, CoveringType and Material are optional; Representation and Location are
            // required for any output.
            Params.GetParam(1).Optional = Params.GetParam(3).Optional = Params.GetParam(4).Optional = true;
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("Covering", "C", "Covering", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem rep = null;
            if (DA.GetData<GH_IFCRepresentationItem>(0, ref rep))
            {
                GH_String globalID = new GH_String("");
                DA.GetData(1, ref globalID);
                GH_IFCProduct host = null;
                if (DA.GetData(2, ref host))
                {
                    IfcCoveringTypeEnum temp1 = IfcCoveringTypeEnum.NOTDEFINED;
                    CoveringTypeEnum type = CoveringTypeEnum.NOTDEFINED;
                    int i = 0;
                    // The index is cast to CoveringTypeEnum and its name is parsed into
                    // IfcCoveringTypeEnum, so 2 becomes FLOORING and 8 becomes INSULATION. When no
                    // type is given, the value stays NOTDEFINED.
                    if (DA.GetData(3, ref i))
                    {
                        try
                        {
                            type = (CoveringTypeEnum)i;
                            Enum.TryParse<IfcCoveringTypeEnum>(type.ToString(), out temp1);
                        }
                        catch (Exception) {}
                    }
                    GH_IFCMaterial mat = null;
                    IfcMaterial material = null;
                    // With no Material input the material stays null, and it is still passed to
                    // SetMaterial.
                    if (DA.GetData(4, ref mat))
                        material = (IfcMaterial)mat.Value;

                    List<int> reps = new List<int>();
                    IfcProduct host2 = host.Value as IfcProduct;
                    // A host placement on the XY plane within tolerance gives a null placement;
                    // otherwise a local placement at point 0,0,0 in the database is created.
                    IfcObjectPlacement place2 = host2.ObjectPlacement.IsXYPlane(host2.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));

                    IfcCovering cov = new IfcCovering(host2, place2, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)rep.Value, reps))
                    {
                        Guid = getGuid(globalID.Value),
                        PredefinedType = temp1
                    };
                    cov.SetMaterial(material);
                    // The covering's StepId is added only after the list has been handed to
                    // CreateFromItem, so it follows any ids placed there.
                    reps.Add(cov.StepId);

                    GH_IFCBuildingElement bldElem = new GH_IFCBuildingElement(cov);
                    setData(belvaFenPriority.Instance.Database, reps);
                    DA.SetData(0, bldElem);
                }
            }
        }
        /// <summary>
        /// Positions here are the indices the type input delivers, so inserting or reordering
        /// members changes which covering type an existing index selects.
        /// </summary>
        public enum CoveringTypeEnum { CEILING, CLADDING, FLOORING, MOLDING, ROOFING, SKIRTINGBOARD, USERDEFINED, NOTDEFINED, INSULATION, MEMBRANE, SLEEVING, WRAPPING }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("{fea1bb5a-2636-4fad-960a-299ebaf8fb94}");
		protected override System.Drawing.Bitmap Icon => Properties.Resources.AddGHComponentBldg;
	}
}
