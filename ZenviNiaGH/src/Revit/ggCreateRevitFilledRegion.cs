/*
 * Builds IFC entities for a filled region in the shared IFC database held by
 * belvaFenPriority.Instance. One component turns a text name into an externally defined hatch
 * style. The other takes that style, a parent annotation and a curve or Brep boundary, and
 * converts the boundary to IFC curves. It then wraps the fill area, its style and a new
 * detail-group annotation. Step ids of entities made during the solve are gathered in a list and
 * handed to setData with the database, and the wrapped result goes to the single output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;

using System.Drawing.Drawing2D;
using GH_IO.Serialization;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Creates one IfcExternallyDefinedHatchStyle per solve. Its output is read back as a
    /// GH_IFCExternallyDefinedHatchStyle by the FilledRegion Type input of
    /// ggCreateRevitFilledRegion.
    /// </summary>
    public class ggNominateFilledRegionType : ggCreateRevitElementGeneric
    {
        public ggNominateFilledRegionType()
          : base(Utilities.AssemblyPriority_Name + nameof(ggNominateFilledRegionType), "createFilledRegion", "Ifc FilledRegion Type", Utilities.Category_Revit_Layouts, Utilities.SUBEX + "Layout")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddTextParameter("Name", "N", "Name of hatch style", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Output", "O", "Ifc External hatch style", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string pattern = "";
                // Without a name nothing is created and the output stays empty. The style goes
                // into the singleton database, and setData receives the style itself rather than a
                // list of step ids.
                if (DA.GetData(0, ref pattern))
                {
                    IfcExternallyDefinedHatchStyle eds = new IfcExternallyDefinedHatchStyle(belvaFenPriority.Instance.Database) { Name = pattern };
                    setData(eds);
                    DA.SetData(0, new GH_IFCExternallyDefinedHatchStyle(eds));
                }
            }
            catch (Exception e)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggNominateFilledRegionType has encountered the following error " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("431c4f4f-04d6-4fc0-a84c-bb3f139bdace"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgd; } }
    }
    /// <summary>
    /// Places a hatched fill area under a viewport-type annotation. Inputs 0 to 2 are needed; the
    /// property list at index 3 is optional.
    /// </summary>
    public class ggCreateRevitFilledRegion : ggCreateRevitElementGeneric
    {
        public ggCreateRevitFilledRegion()
          : base(Utilities.AssemblyPriority_Name + nameof(ggCreateRevitFilledRegion), "createFilledRegion", "Ifc FilledRegion", Utilities.Category_Revit_Layouts, Utilities.SUBEX + "Layout")
        { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            int index = pManager.AddGenericParameter("FilledRegion Type", "PD", "Ifc External hatch style", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Annotation", "A", "Ifc Annotation", GH_ParamAccess.item);
            index = pManager.AddGeometryParameter("Curve", "C", "Bondary curve", GH_ParamAccess.item);
            index = pManager.AddGenericParameter(IFCPropertyGoo.Name, IFCPropertyGoo.NickName, GH_ParamDescription.property, GH_ParamAccess.list);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Output", "O", "Ifc Detail Group", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCExternallyDefinedHatchStyle hs = null;GH_IFCAnnotation parent = null;
                // Both the hatch style and the parent must arrive before the boundary is read;
                // otherwise the solve ends with no output and no message.
                if (DA.GetData(0, ref hs) && DA.GetData(1, ref parent))
                {
                    IfcAnnotation ann = parent.Value as IfcAnnotation;
                    // The parent is accepted when its ObjectType, ignoring case, begins with
                    // "ifcviewport". It is rejected when the ObjectType equals the detail-group
                    // type that this component assigns to its own output.
                    if (ann == null || !ann.ObjectType.ToLower().StartsWith("ifcviewport") || (string.Compare(ann.ObjectType, Result.IFCDETAIL_GROUP, true) == 0))
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input parent must be an IfcAnnotation with an IfcClassification 'IFC View Annotation.IFCVIEWPORT.VIEW', 'IFC View Annotation.IFCELEVATION.VIEW' or 'IFC Plan Annotation.IFCPLAN.VIEW'"); return; }
                    IGH_Goo boundary = null;
                    if (DA.GetData(2, ref boundary))
                    {
                        IfcAnnotationFillArea detail_group1 = null;
                        // Collects step ids of entities made in this solve. The list is passed
                        // into each curve conversion and the property set, and finally to setData.
                        List<int> ids = new List<int>();

                        double tol = ann.Database.Tolerance;
                        double tol2 = ann.Database.ToleranceAngleRadians;
                        Curve c = null;
                        // The options use the database's length tolerance twice and its angular
                        // tolerance in radians, so conversion follows the tolerances of the
                        // database the entities go into.
                        IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(tol,tol, tol2);
                        // A curve input becomes a fill area with one outer boundary and no inner
                        // ones; the conversion works on a duplicate of the cast curve.
                        if (boundary.CastTo(out c))
                        {
                            Curve c2 = c.DuplicateCurve();
                            detail_group1 = new IfcAnnotationFillArea(IfcBoundedCurve.convertToIFCCurve(ann.Database, c2, cco, ids));
                        }
                        else
                        {
                            Brep b = null;
                            if (boundary.CastTo(out b))
                            {
                                // The Brep's edges are joined into loops at the database tolerance
                                // and sorted by bounding-box diagonal, longest first, so the
                                // largest loop becomes the outer boundary. For a 10 by 10 face
                                // with a 2 by 2 hole, the diagonals are about 14.14 and 2.83, so
                                // the outer square comes first and the hole second.
                                List<Curve> c1 = Curve.JoinCurves(b.DuplicateEdgeCurves(), tol).OrderByDescending((x) => { BoundingBox bb = x.GetBoundingBox(true); return bb.Diagonal.Length; }).ToList();
                                if(c1 == null || c1.Count<1)
                                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not disassemble input BRep into curves"); return; }

                                IfcCurve rci = IfcBoundedCurve.convertToIFCCurve(ann.Database, c1[0], cco, ids);
                                if (c1.Count == 1)
                                    detail_group1 = new IfcAnnotationFillArea(rci);
                                else
                                {
                                    List<IfcCurve> other = new List<IfcCurve>();
                                    // Each loop after the largest is passed as an inner boundary
                                    // of the fill area.
                                    foreach (Curve c2 in c1.Skip(1))
                                        other.Add(IfcBoundedCurve.convertToIFCCurve(ann.Database, c2, cco, ids));
                                    detail_group1 = new IfcAnnotationFillArea(rci, other);
                                }
                            }
                        }
                        // The hatch style is wrapped in a fill area style and tied to the fill
                        // area by a styled item. Both step ids are recorded so that setData
                        // receives them.
                        IfcFillAreaStyle afs = new IfcFillAreaStyle(hs.Value as IfcExternallyDefinedHatchStyle);
                        ids.Add(afs.StepId);
                        ids.Add(new IfcStyledItem(detail_group1, afs).StepId);
                        // The detail group is built from the parent annotation, gets a fresh Guid
                        // from getGuid and carries the fill area as its shape representation.
                        IfcAnnotation detail_group = new IfcAnnotation(parent.Value as IfcAnnotation) { Guid = getGuid(""), ObjectType = Result.IFCDETAIL_GROUP, Representation = new IfcProductDefinitionShape(new IfcShapeRepresentation(detail_group1)) };
                        ids.Add(detail_group.StepId);
                        List<GH_RvtParameter> props = new List<GH_RvtParameter>();
                        // When properties arrive, each is cast to IfcProperty and grouped under
                        // the ArchiCAD property set name, and the set is related to the detail
                        // group.
                        if (DA.GetDataList(3, props))
                            new IfcPropertySet(Result.ArchiCADPset, props.ConvertAll<IfcProperty>((x) => x.Value as IfcProperty), ids).RelateObjectDefinition(detail_group);
                        GH_IFCProduct gh_detailGroup = new GH_IFCProduct(detail_group);
                        // setData runs after all entities above are built, so the id list holds
                        // every id gathered in this solve; the output is the detail group wrapped
                        // as a GH_IFCProduct.
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, gh_detailGroup);
                    }
                }
            }
            catch (Exception e)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateFilledRegion has encountered the following error " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("daa075f6-785b-49b7-8614-b9b6eadfc65c"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgd; } }
    }
}
