/*
 * Creates an IFC railing that follows a path curve, using a host product, a required railing type,
 * an optional direction vector, a cardinal point reference and an optional list of planes. Inputs
 * are read in order and the curve is duplicated. The planes are unwrapped from Grasshopper goo
 * into Rhino planes. Everything then goes to the IfcRailing constructor along with curve
 * conversion options built from the host's database. The id list given to that constructor is
 * passed with the shared database to setData before the railing is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRailingStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRailingStandardCase() : base(Constant.ksGHCategoryName + awn.uzl(255006), awn.uzl(249225), awn.uzl(248909), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + awn.uzl(248936)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(249028), awn.uzl(249042), awn.uzl(249608), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(249847), awn.uzl(249746), awn.uzl(249744), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(249350), awn.uzl(249353), awn.uzl(249350), GH_ParamAccess.item);
            pManager.AddCurveParameter(awn.uzl(249367), awn.uzl(249360), awn.uzl(249374), GH_ParamAccess.item);
            pManager.AddVectorParameter(awn.uzl(249406), awn.uzl(249538), awn.uzl(249406), GH_ParamAccess.item);
            // The cardinal point input is a named-value parameter listing every
            // IfcCardinalPointReference name. Its stored default is the integer value of MID, so
            // the input is filled even when nothing is connected.
            ParamIfcCardinalPointReference param = new ParamIfcCardinalPointReference();
            param.AddNamedValues(Enum.GetNames(typeof(IfcCardinalPointReference)));
            param.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            pManager.AddParameter(param, awn.uzl(249536), awn.uzl(249573), awn.uzl(249536), GH_ParamAccess.item);
            pManager.AddPlaneParameter(awn.uzl(249571), awn.uzl(249577), awn.uzl(249591), GH_ParamAccess.list);
            // The element parameters, vector and planes may be omitted; the product, type and
            // curve must be supplied, and the cardinal point falls back to its stored default.
            pManager[1].Optional = pManager[4].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(awn.uzl(249479), awn.uzl(249497), awn.uzl(249479), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct ghost = null;
            if (DA.GetData(0, ref ghost))
            {
                IfcProduct ifcProd = ghost.Value as IfcProduct;
                DatabaseIfc db = ifcProd.Database;
                double dTol = db.Tolerance;
                GH_IFCElemParams gh_p = new GH_IFCElemParams();
                // Without connected parameters, a Guid is generated for the default parameter
                // object used for the railing's identity and naming.
                if (!DA.GetData(1, ref gh_p))
                    gh_p.Value.Guid = getGuid(string.Empty);
                GH_IFCRailingType type = null;
                if (DA.GetData(2, ref type))
                {
                    GH_Curve gh_c = null;
                    if (DA.GetData(3, ref gh_c))
                    {
                        Curve path = gh_c.Value.DuplicateCurve();
                        // The vector starts as Vector3d.Unset, and that is what reaches the
                        // constructor when input 4 is empty.
                        GH_Vector gh_v = new GH_Vector(Rhino.Geometry.Vector3d.Unset);
                        DA.GetData(4, ref gh_v);
                        IfcCardinalPointReference bottomX = IfcCardinalPointReference.MID;
                        int iBX = 0;
                        // iBX stays 0 only if input 5 yields nothing, which its persistent default
                        // normally prevents.
                        DA.GetData(5, ref iBX);
                        try { bottomX = (IfcCardinalPointReference)iBX; } catch (Exception e) { }
                        List<int> ids = new List<int>();

                        List<GH_Plane> m_plns = new List<GH_Plane>();
                        // m_plns2 remains an empty list when no planes arrive, so the constructor
                        // always receives a non-null list.
                        List<Rhino.Geometry.Plane> m_plns2 = new List<Rhino.Geometry.Plane>();
                        if (DA.GetDataList(6, m_plns))
                        {
                            // The list is sized to the goo count and each Plane value is copied in
                            // order; three input planes give three Rhino planes at the same
                            // indices.
                            m_plns2 = new List<Rhino.Geometry.Plane>(m_plns.Count);
                            for (int i = 0; i < m_plns.Count; i++)
                                m_plns2.Add(m_plns[i].Value);
                        }

                        IfcRepresentationItem.ConvertCurveOptions ccO = new IfcRepresentationItem.ConvertCurveOptions(ifcProd.Database);

                        // The duplicated path, vector, cardinal point, planes, options and id list
                        // all go to one constructor call. Identity and naming fields are copied
                        // from the element parameters.
                        IfcRailing railing = new IfcRailing(ifcProd, (IfcRailingType)type.Value, path, gh_v.Value, bottomX, m_plns2, ccO, ids) { GlobalId = gh_p.Value.GlobalId, Name = gh_p.Value.Name, Description = gh_p.Value.Description, Tag = gh_p.Value.Tag, ObjectType = gh_p.Value.ObjectType };
                        if (railing != null)
                        {
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_IFCBuildingElement(railing));
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(249516)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcRailing; } }
    }
}
