/*
 * Creates an IFC text literal from a string and a plane, optionally sized by a planar extent.
 * RegisterInputParams lays out six inputs by index: literal, placement, path, height, width and
 * alignment. SolveInstance reads them by those same indices. The plane becomes an
 * IfcAxis2Placement3D; without a height a plain IfcTextLiteral is built, while height plus width
 * add an IfcPlanarExtent and an IfcTextLiteralWithExtent. All ids end up in one list handed to
 * setData with the database of belvaFenPriority.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCTextLiteral : ggGHComp
    {
        public ggCreateIFCTextLiteral() : base(ifcbla, "CIFCTEXT", "CREATE IFCTEXT", CategoryCreate, SubCategoryGeometry)
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.senary;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int textParam = pManager.AddTextParameter("Literal", "Literal", "IfcPresentableText (string)", GH_ParamAccess.item);

            // Later inputs are added only while IsDuplicateParameter reports false for the index
            // just returned, so the index order 0 to 5 holds only on that path.
            if (!ggGHBasic.IsDuplicateParameter(textParam, pManager))
            {
                int planeParam = pManager.AddPlaneParameter("Placement", "Placement", "Placement", GH_ParamAccess.item);
                string[] rlds = Enum.GetNames(typeof(IfcTextPath));
                if (!ggGHBasic.IsDuplicateParameter(planeParam, pManager))
                {
                    string[] fahs = Enum.GetNames(typeof(IfcBoxAlignment));

                    // The path and alignment inputs are integers labelled with the IfcTextPath and
                    // IfcBoxAlignment enum names through AddNamedValues; SolveInstance casts the
                    // chosen integer straight to the enum.
                    pManager.AddIntegerParameter("IfcTextPath", "Path", "Reading direction for the characters in the layed out string, value is:\n" + ggGHBasic.ListPaths(rlds), GH_ParamAccess.item, 1);
                    ggGHBasic.AddNamedValues(pManager.Param(2) as Param_Integer, rlds);
                    pManager.AddNumberParameter("Height", "Height", "Height", GH_ParamAccess.item);
                    pManager.AddNumberParameter("Width", "Width", "Width", GH_ParamAccess.item);
                    pManager.AddIntegerParameter("Alignment", "Alignment", "Alignment, value is:\n" + ggGHBasic.ListPaths(fahs), GH_ParamAccess.item, 4);
                    ggGHBasic.AddNamedValues(pManager.Param(5) as Param_Integer, fahs);
                }
            }
            // Height and width are made optional so that either literal form can be built; this
            // line depends on inputs 3 and 4 having been added above.
            pManager.Param(3).Optional = pManager.Param(4).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcTextLiteral", "IfcTextLiteral", "IfcTextLiteral", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_Plane placement = null;
            string text = "";
            // Text and placement are both required; if either is missing, nothing is built.
            if (DA.GetData(0, ref text) && DA.GetData(1, ref placement))
            {
                // RIGHT is used when input 2 supplies nothing.
                IfcTextPath path = IfcTextPath.RIGHT;
                int path_in = 0;
                if (DA.GetData(2, ref path_in))
                {
                    try
                    {
                        path = (IfcTextPath)path_in;
                    }
                    catch (Exception) { }
                }


                List<int> ids = new List<int>();
                // An invalid plane ends the solve silently, with no output and no message.
                if (placement.IsValid)
                {
                    IfcAxis2Placement3D ap3d = new IfcAxis2Placement3D(belvaFenPriority.Instance.Database, placement.Value, ids);
                    IfcTextLiteral tl = null;
                    double height = 0, width = 0;
                    // The height decides the form: no height gives a plain literal and any width
                    // is ignored, while a height without a width is an error.
                    if (!DA.GetData(3, ref height))
                    {
                        tl = new IfcTextLiteral(text, ap3d, path);
                        ids.Add(tl.StepId);
                    }
                    else
                    {
                        if (!DA.GetData(4, ref width))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Height/Width Both or Neither should be inputted");
                            return;
                        }
                        IfcBoxAlignment alignment = IfcBoxAlignment.CENTER;
                        // path_in is reused here for the alignment; alignment changes only when
                        // input 5 is read, otherwise it stays CENTER.
                        if (DA.GetData(5, ref path_in))
                        {
                            try
                            {
                                alignment = (IfcBoxAlignment)path_in;
                            }
                            catch (Exception) { }
                        }
                        // For example, height 2 and width 10 produce an extent built from width 10
                        // and height 2. ids then holds whatever the placement constructor
                        // recorded, followed by the extent's StepId and then the literal's StepId.
                        IfcPlanarExtent extent = new IfcPlanarExtent(belvaFenPriority.Instance.Database, width, height);
                        ids.Add(extent.StepId);
                        tl = new IfcTextLiteralWithExtent(text, ap3d, path, extent, alignment);
                        ids.Add(tl.StepId);
                    }
                    GH_IFCGeometricRepresentationItem tlWrapper = new GH_IFCGeometricRepresentationItem(tl);
                    DA.SetData(0, tlWrapper);
                    setData(belvaFenPriority.Instance.Database, ids);
                }
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("FB46A13A-F3D9-46FB-93B5-9F07D79C016B");
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfs;
            }
        }
    }
}
