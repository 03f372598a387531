/*
 * Creates a footing under the project's uppermost building from a footing type, a location line
 * and an optional extrusion vector. It then sets its tag and a GUID, optionally relates a property
 * set of the given parameters, and outputs it wrapped as a Revit element. Missing type or location
 * gives a null output. Element and type attributes are applied after output is set, and any
 * exception yields a null output with an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.FileIO;

using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitFoundation : ZenviNia.GH.IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitFoundation() : base(ggGHConstants.NamePrefix + "Create Revit Foundation", "FdnRvt", "Creates Revit Foundation element", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "Foundation") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Indices: 0 type, 1 tag, 2 location, 3 extrusion, 4 type attributes, 5 parameters, 6
        /// element attributes; only 0 and 2 are required.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("FootingType", "FootingType", "GGRvtFootingType", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddLineParameter("Location", "Location", "Curve of Footing", GH_ParamAccess.item);
            pManager.AddVectorParameter("Extrusion", "Extrusion", "Extrusion direction to generate cylindrical shaft, [X,Y,Z]", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type Attributes", "Type Attributes", "Type Attributes", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameter", "Parameter", "Parameters [optional]", GH_ParamAccess.list);
            pManager.AddGenericParameter("Element Attributes", "Element Attributes", "Element Attributes", GH_ParamAccess.item);
            IGH_Param pTag = pManager[1];
            IGH_Param pExtr = pManager[3];
            IGH_Param pattrT = pManager[4];
            IGH_Param pParam = pManager[5];
            IGH_Param pattrE = pManager[6];
            pTag.Optional = true;
            pExtr.Optional = true;
            pattrT.Optional = true;
            pParam.Optional = true;
            pattrE.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC FromRvt", "FromRvt", "IFC Foundation element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The base solve runs first, before any input of this component is read.
                base.SolveInstance(DA);
                string tag = "";
                if (!DA.GetData(1, ref tag))
                    tag = "";
                GH_RvtFootingType ght = null;
                if (!DA.GetData(0, ref ght))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_ElementAttributes geleA = null;
                DA.GetData(6, ref geleA);
                GH_TypeAttributes ghTA = null;
                DA.GetData(4, ref ghTA);
                Line loc = Line.Unset;
                if (!DA.GetData(2, ref loc))
                {
                    DA.SetData(0, null);
                    return;
                }
                // Without an extrusion input the unset vector is passed to the footing
                // constructor.
                GH_Vector gvec = new GH_Vector(Vector3d.Unset);
                DA.GetData(3, ref gvec);
                List<int> ids = new List<int>();
                // The cast throws if the type input does not hold a footing type, which the catch
                // turns into a null output; the cardinal point is fixed at MID and ids gathers the
                // created step ids.
                IfcFooting fdn = new IfcFooting(belvaFenPriority.Instance.Database.Project.UppermostBuilding() as IfcProduct, (IfcFootingType)ght.Value, loc, gvec.Value,
                    IfcCardinalPointReference.MID, null, ids) { Guid = getGuid(""), Tag = tag };
                if (fdn == null)
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_RvtElement rel = new GH_RvtElement(fdn);
                List<GH_RvtParameter> ghpL = new List<GH_RvtParameter>();
                if (DA.GetDataList(5, ghpL))
                {
                    // Null entries and values that are not properties are dropped, and no property
                    // set is made when none remain.
                    List<IfcProperty> props = ghpL.Where(a => (null != a)).Select(a => a.Value as IfcProperty).OfType<IfcProperty>().ToList();
                    if (props.Count > 0)
                        new IfcPropertySet("Revit Properties", props, ids).RelateObjectDefinition(fdn);
                }
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, rel);
                // Element attributes go to the footing itself, type attributes to the footing type
                // object.
                if (null != geleA)
                    geleA.Value.applyAttributes(fdn);
                if (null != ghTA)
                    ghTA.Value.applyAttributes((IfcFootingType)ght.Value);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solve instance failed here: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("72AEF31B-3D90-4242-AFCA-D9F89B132572"); } }
        protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources.vge; } }
    }
}
