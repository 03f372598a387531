/*
 * Grasshopper component that builds an IfcAlignment under an IFC site or project and nests
 * optional horizontal, vertical and cant components beneath it. SolveInstance first checks the
 * parent and rejects a database whose release is older than IFC2x4. It then creates the alignment
 * and applies its text fields and predefined type. With no horizontal input, the bare alignment is
 * stored and output. Otherwise one IfcRelNests links the horizontal, vertical and cant in that
 * order, all sharing the alignment's placement. Each step uses the curve found or computed by the
 * step before it: the horizontal composite curve feeds the vertical, and the gradient curve feeds
 * the cant.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignment : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignment()
          : base("IFC Create IfcAlignment", "Alignment", "Create an IfcAlignment object", prireVikVersion.VERSION, prireVikCategories.LINEARELEMENT) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// Input indices are fixed by registration order and read by number in SolveInstance: 0
        /// Site, 1 Name, 2 Description, 3 Guid, 4 ObjectType, 5 Type, 6 Horizontal, 7 Vertical, 8
        /// Cant.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int site = pManager.AddGeometryParameter("Site", "S", "IFC Site", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Curve Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Element Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "GID", "Global Id, leave blank to create new guid", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Optional Object Type", GH_ParamAccess.item);
            // The enum names go into the Type description and also become named values on input 5,
            // so the chosen integer is cast straight to IfcAlignmentTypeEnum; the default 0 is the
            // first enum member.
            string[] names = Enum.GetNames(typeof(IfcAlignmentTypeEnum));
            pManager.AddIntegerParameter("Type", "T", "Alignment Type: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, names);
            pManager.AddGenericParameter("IfcAlignmentHorizontal", "H", "Horizontal component of alignment", GH_ParamAccess.item);
            int vertical = pManager.AddGenericParameter("IfcAlignmentVertical", "V", "Vertical component of alignment", GH_ParamAccess.item);
            int cant = pManager.AddGenericParameter("Cant", "C", "Cant component of alignment", GH_ParamAccess.item);
            // Site, Name and Type stay required (Type falls back to 0); the horizontal is
            // optional, but without it SolveInstance skips all nesting and geometry.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[6].Optional = pManager[vertical].Optional = pManager[cant].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Element", "E", "Output IFC Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCObjectDefinition input = null;
                // Input 0 is tested against both IfcSite and IfcProject because the IfcAlignment
                // constructor below has an overload for each.
                if (!DA.GetData(0, ref input))
                    return;
                IfcSite site = input.Value as IfcSite;
                IfcProject project = input.Value as IfcProject;
                if (site == null && project == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "MasterOrigin needs be an IFC site or project object");
                    return;
                }
                DatabaseIfc db = input.Value.Database;
                // ReleaseVersion is compared by order, so any release before IFC2x4 is refused
                // before any alignment entity is constructed.
                if (db.Release < ReleaseVersion.IFC2x4)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Alignment requires IFC4 release");
                    return;
                }
                IfcAlignment ifcAlignment = null;
                if (site != null)
                    ifcAlignment = new IfcAlignment(site);
                else if (project != null)
                    ifcAlignment = new IfcAlignment(project);
                string name = "";
                string description = "";
                string guidStr = "";
                string objecttype = "";

                // Name, description and object type are assigned only when their input yields a
                // value; otherwise the alignment keeps what its constructor gave it.
                if (DA.GetData(1, ref name))
                    ifcAlignment.Name = name;
                if (DA.GetData(2, ref description))
                    ifcAlignment.Description = description;
                // getGuid is called even when input 3 is empty, so the Guid is set on every run.
                DA.GetData(3, ref guidStr);
                ifcAlignment.Guid = getGuid(guidStr);
                if (DA.GetData(4, ref objecttype))
                    ifcAlignment.ObjectType = objecttype;
                int enum_type = 0;
                if (DA.GetData(5, ref enum_type))
                { try { ifcAlignment.PredefinedType = (IfcAlignmentTypeEnum)enum_type; } catch { } }

                GH_IFCAlignmentHorizontal ghHcurve = null;
                // Without a horizontal, the alignment is still stored with setData and output,
                // just with no nested components or representation.
                if (!DA.GetData(6, ref ghHcurve))
                {
                    setData(ifcAlignment);
                    DA.SetData(0, new GH_IFCAlignment(ifcAlignment));
                    return;
                }
                IfcAlignmentHorizontal horiz = ghHcurve.Value as IfcAlignmentHorizontal;
                // A horizontal whose Nests is already set is refused, and the run ends without
                // calling setData or setting the output, although the alignment has already been
                // constructed.
                if (horiz.Nests != null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, horiz.ToString() + " Already has nesting relationship: " + horiz.Nests.RelatingObject?.ToString());
                    return;
                }
                // This single IfcRelNests is reused below: the vertical and cant are appended to
                // its RelatedObjects, giving the order horizontal, vertical, cant.
                IfcRelNests nests = new IfcRelNests(ifcAlignment, horiz);
                // Each nested component takes the alignment's ObjectPlacement, so all of them
                // share one placement object.
                horiz.ObjectPlacement = ifcAlignment.ObjectPlacement;

                IfcCompositeCurve compCurve = null;
                // An existing representation is reused only when its representations together hold
                // exactly one item and that item is an IfcCompositeCurve. For example, two items,
                // or a single IfcPolyline, fall through to ComputeHorizontalGeometry.
                if(horiz.Representation != null) 
                {
                    List<IfcRepresentationItem> items = horiz.Representation.Representations.SelectMany(x => x.Items).ToList();
                    if (items.Count == 1 && items[0] is IfcCompositeCurve cc)
                        compCurve = cc;
                }
                // The computed branch creates no representation in this method. The reused branch
                // wraps the curve in a Curve2D shape in the FootPrint subcontext and makes it the
                // alignment's representation.
                if (compCurve == null)
                    compCurve = horiz.ComputeHorizontalGeometry(ifcAlignment);
                else
                {
                    IfcShapeRepresentation shape = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.FootPrint), compCurve, ShapeRepresentationType.Curve2D);
                    ifcAlignment.Representation = new IfcProductDefinitionShape(shape);
                }

                IfcGradientCurve gradientCurve = null;
                GH_IFCAlignmentVertical ghVcurve = null;
                // The vertical is nested whether or not a gradient curve results; its reuse check
                // mirrors the horizontal one but looks for a single IfcGradientCurve.
                if (DA.GetData(7, ref ghVcurve) )
                {
                    IfcAlignmentVertical vert = ghVcurve.Value as IfcAlignmentVertical;
                    nests.RelatedObjects.Add(vert);
                    vert.ObjectPlacement = ifcAlignment.ObjectPlacement;
                    if (vert.Representation != null)
                    {
                        List<IfcRepresentationItem> items = vert.Representation.Representations.SelectMany(x => x.Items).ToList();
                        if (items.Count == 1 && items[0] is IfcGradientCurve cc)
                            gradientCurve = cc;
                    }

                    // ComputeVerticalGeometry takes the horizontal composite curve as its base.
                    // Only a result of exactly one curve is accepted, so a null, empty or
                    // multi-curve result leaves gradientCurve null and the cant gets no geometry.
                    if (gradientCurve == null)
                    {
                        List<IfcGradientCurve> gc = vert.ComputeVerticalGeometry(ifcAlignment, compCurve);
                        if(gc != null && gc.Count == 1)
                            gradientCurve = gc[0];
                    }
                    else if(ifcAlignment.Representation != null)
                    {
                        // A reused gradient curve is added as a Curve3D shape in the Axis
                        // subcontext, but only when the alignment already has a representation;
                        // this method itself sets one only in the reused-horizontal branch.
                        IfcShapeRepresentation shape = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), gradientCurve, ShapeRepresentationType.Curve3D);
                        ifcAlignment.Representation.Representations.Add(shape);
                    }
                }

                GH_IFCAlignmentCant ghAlignmentCant = null;
                // A supplied cant is always nested and placed, but ComputeCantGeometry runs only
                // when a gradient curve exists, so with no vertical input the cant gets no
                // computed geometry.
                if (DA.GetData(8, ref ghAlignmentCant))
                {
                    IfcAlignmentCant cant = ghAlignmentCant.Value as IfcAlignmentCant;
                    nests.RelatedObjects.Add(cant);
                    cant.ObjectPlacement = ifcAlignment.ObjectPlacement;
                    if (gradientCurve != null)
                        cant.ComputeCantGeometry(ifcAlignment, gradientCurve);
                }
                // setData stores the alignment before it is output; the catch below turns any
                // exception into a warning carrying its stack trace, and leaves the output unset.
                setData(ifcAlignment);
                DA.SetData(0, new GH_IFCAlignment(ifcAlignment));
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("c9b3d426-3fee-4eb3-aac2-713aa2e048fd"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
