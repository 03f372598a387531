/*
 * Creates a bare IFC curtain wall attached to a host product, with no placement or shape
 * representation, and optionally links it to a curtain wall type. Element parameters supply its
 * identity and naming. A Guid is generated when the parameters are missing or lack a GlobalId. The
 * wall's StepId is the only id passed to setData before the element is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWall : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurtainWall() : base(Constant.ksGHCategoryName + awn.uzl(275542), awn.uzl(275546), awn.uzl(275554), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + awn.uzl(275494)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(275510), awn.uzl(275519), awn.uzl(275517), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(275611), awn.uzl(275634), awn.uzl(275632), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(276230), awn.uzl(275229), awn.uzl(276230), GH_ParamAccess.item);

            // Both the element parameters and the type are optional; only the host product is
            // required.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(275254), awn.uzl(275025), awn.uzl(273802), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct ghost = null;
            if (DA.GetData(0, ref ghost))
            {
                GH_IFCElemParams gh_p = new GH_IFCElemParams();
                bool bIFCParams = DA.GetData(1, ref gh_p);
                // A missing input or an empty GlobalId both lead to a generated Guid.
                if (!bIFCParams || string.IsNullOrEmpty(gh_p.Value.GlobalId))
                    gh_p.Value.Guid = getGuid(string.Empty);

                GH_IFCCurtainWallType t = null;
                DA.GetData(2, ref t);
                List<int> ids = new List<int>();
                // The explicit casts on the two nulls select the constructor overload taking a
                // placement and a product definition shape.
                IfcCurtainWall wall = new IfcCurtainWall((IfcProduct)ghost.Value, (IfcObjectPlacement)null, (IfcProductDefinitionShape)null) { GlobalId = gh_p.Value.GlobalId, Name = gh_p.Value.Name, Description = gh_p.Value.Description, ObjectType = gh_p.Value.ObjectType, Tag = gh_p.Value.Tag };
                // No id list is passed to this constructor, so the wall's own StepId is added by
                // hand before setData.
                ids.Add(wall.StepId);
                // The type relation is set only when a type was supplied.
                if (t != null)
                    wall.setRelatingType(t.Value as IfcCurtainWallType);
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCElement(wall));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(273629)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcCurtainWall; } }
    }
}
