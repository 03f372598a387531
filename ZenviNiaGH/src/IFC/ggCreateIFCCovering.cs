/*
 * Builds an IFC covering in a Grasshopper component from a host product, a covering type, an
 * offset, a flag, and either a Brep or a closed planar curve. SolveInstance runs the base class
 * first, then reads its inputs. The covering type's database supplies the tolerance used to check
 * curve input. The type's material layer set thickness is subtracted from the user offset before
 * geometry and options go to the IfcCovering constructor. The id list given to that constructor is
 * then passed with the shared belvaFenPriority database to setData, and the new element is emitted
 * on the single output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCovering : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCovering() : base(Constant.ksGHCategoryName + awn.uzl(229753), awn.uzl(229658), awn.uzl(229838), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + awn.uzl(229853)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(293129), awn.uzl(279788), awn.uzl(279784), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(280420), awn.uzl(280322), awn.uzl(280320), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(280525), awn.uzl(280541), awn.uzl(280525), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(280539), awn.uzl(280546), awn.uzl(280544), GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter(awn.uzl(280560), awn.uzl(280463), awn.uzl(280560), GH_ParamAccess.item, false);
            pManager.AddGeometryParameter(awn.uzl(280461), awn.uzl(280492), awn.uzl(280505), GH_ParamAccess.item);

            // Only the element-parameters input may be left empty; when it is, SolveInstance
            // generates a Guid for a default parameter object instead.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(awn.uzl(280165), awn.uzl(280190), awn.uzl(280165), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCCoveringType type = null;
            // Everything depends on the type input: without it, nothing is read further and no
            // output is set.
            if (DA.GetData(2, ref type))
            {
                DatabaseIfc db = type.Value.Database;
                double dTol = db.Tolerance;
                double dTolA = db.ToleranceAngleRadians;
                double dOffset = 0;
                // The offset keeps its default of 0 when input 3 yields nothing.
                DA.GetData(3, ref dOffset);
                GH_IFCElemParams gh_p = new GH_IFCElemParams();
                GH_Boolean m_var = new GH_Boolean(false);
                DA.GetData(4, ref m_var);
                if (!DA.GetData(1, ref gh_p))
                    gh_p.Value.Guid = getGuid(string.Empty);
                GH_IFCProduct ghost = null;
                if (DA.GetData(0, ref ghost))
                {
                    IfcProduct product = ghost.Value as IfcProduct;
                    // Curve conversion options come from the host product's database, while the
                    // tolerance comes from the type's database.
                    IfcRepresentationItem.ConvertCurveOptions ccO = new IfcRepresentationItem.ConvertCurveOptions(product.Database);

                    // The same list is handed to the IfcCovering constructor and afterwards to
                    // setData.
                    List<int> ids = new List<int>();
                    IGH_GeometricGoo m_brepG = null;
                    if (DA.GetData(5, ref m_brepG))
                    {
                        IfcCoveringType t = (IfcCoveringType)type.Value;
                        IfcMaterialLayerSet mls = t.getMaterialLayerSet();
                        IfcCovering covering = null;

                        // The layer set's total thickness is subtracted from the offset. For
                        // example, an offset of 0.1 with a 0.025 total thickness gives 0.075, and
                        // a type with no layer set leaves 0.1 unchanged.
                        double m_dOffset = dOffset - (mls == null ? 0.0 : mls.TotalThickness);
                        Brep b = null;
                        Curve c = null;
                        if (m_brepG.CastTo<Brep>(out b))
                        {
                            // The Brep is duplicated so the constructor works on a copy rather
                            // than on the upstream Grasshopper geometry.
                            b = b.DuplicateBrep();
                            covering = new IfcCovering(product, (t as IfcCoveringType), b, m_dOffset, m_var.Value, ccO, ids) { GlobalId = gh_p.Value.GlobalId, Name = gh_p.Value.Name, Description = gh_p.Value.Description, ObjectType = gh_p.Value.ObjectType, Tag = gh_p.Value.Tag };
                            if (covering != null)
                            {
                                GH_IFCBuildingElement gh_ref = new GH_IFCBuildingElement(covering);
                                setData(belvaFenPriority.Instance.Database, ids);
                                DA.SetData(0, (GH_IFCBuildingElement)gh_ref);
                            }
                            // The Brep branch returns here, so the output block below only ever
                            // runs for curve input.
                            return;
                        }
                        else if (m_brepG.CastTo<Curve>(out c))
                        {
                            c = c.DuplicateCurve();
                            // Curve profiles must be both closed and planar within the database
                            // tolerance; otherwise an error is raised and nothing is output.
                            if (!c.IsClosed || !c.IsPlanar(dTol))
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(280188));
                                return;
                            }
                            covering = new IfcCovering(product, (t as IfcCoveringType), c, m_dOffset, m_var.Value, ccO, ids) { GlobalId = gh_p.Value.GlobalId, Name = gh_p.Value.Name, Description = gh_p.Value.Description, ObjectType = gh_p.Value.ObjectType, Tag = gh_p.Value.Tag };
                        }

                        // If the geometry casts to neither Brep nor Curve, covering stays null and
                        // the component outputs nothing.
                        if (covering != null)
                        {
                            GH_IFCBuildingElement gh_c = new GH_IFCBuildingElement(covering);
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, gh_c);
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(275879)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcCovering; } }
    }
}
