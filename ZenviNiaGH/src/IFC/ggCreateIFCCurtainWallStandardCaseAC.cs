/*
 * Creates an IFC curtain wall from a host product, a required curtain wall type, and a curve that
 * must be convertible to a polyline. The element parameters are optional, and a Guid is generated
 * when they are missing. The polyline and type go to the IfcCurtainWall constructor together with
 * an id list. That list is then passed with the shared database to setData before the element is
 * output. Curves that cannot be read as a polyline raise an error instead.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallStandardCaseAC : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurtainWallStandardCaseAC() : base(Constant.ksGHCategoryName + awn.uzl(256573), awn.uzl(256726), awn.uzl(256732), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + awn.uzl(256643)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(256659), awn.uzl(256664), awn.uzl(256678), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(255356), awn.uzl(255255), awn.uzl(255253), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(255440), awn.uzl(255471), awn.uzl(255440), GH_ParamAccess.item);
            pManager.AddCurveParameter(awn.uzl(255469), awn.uzl(255255), awn.uzl(255487), GH_ParamAccess.item);

            // Only the element parameters may be left empty; the product, type and curve inputs
            // must each be supplied for any output.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(awn.uzl(255361), awn.uzl(255376), awn.uzl(255361), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct ghost = null;
            if (DA.GetData(0, ref ghost))
            {
                GH_IFCCurtainWallType type = null;
                if (DA.GetData(2, ref type))
                {
                    GH_IFCElemParams gh_p = new GH_IFCElemParams();
                    // Without connected parameters, a Guid is generated for the default parameter
                    // object whose fields are copied into the wall below.
                    if (!DA.GetData(1, ref gh_p))
                        gh_p.Value.Guid = getGuid(string.Empty);
                    Rhino.Geometry.Curve curve = null;
                    if (DA.GetData(3, ref curve))
                    {
                        Polyline pl = new Polyline();
                        List<int> ids = new List<int>();
                        // TryGetPolyline succeeds for curves made only of straight segments, such
                        // as a line or polyline; a curve with arc segments fails and goes to the
                        // error branch.
                        if (curve.TryGetPolyline(out pl))
                        {
                            // The whole polyline is given to the constructor, and the same id list
                            // is then handed to setData.
                            IfcCurtainWall c = new IfcCurtainWall((IfcProduct)ghost.Value, (IfcCurtainWallType)type.Value, pl, ids) { GlobalId = gh_p.Value.GlobalId, Name = gh_p.Value.Name, Description = gh_p.Value.Description, ObjectType = gh_p.Value.ObjectType, Tag = gh_p.Value.Tag };
                            if (c != null)
                            {
                                GH_IFCBuildingElement gh_ref = new GH_IFCBuildingElement(c);
                                setData(belvaFenPriority.Instance.Database, ids);
                                DA.SetData(0, (GH_IFCBuildingElement)gh_ref);
                            }
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(255390));
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(255085)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcCurtainWall; } }
    }
}
