/*
 * Grasshopper components that take an IFC entity wrapped as Grasshopper goo and put its data on
 * output parameters. One reads the identity and relationship attributes of an object definition;
 * the others turn a product or shape model into Rhino geometry. The geometry components gather
 * tolerances, angles and regex filters from their inputs into a GeometryGenerateOptions, ask the
 * IFC model to build geometry, and scale the result by the model's SI scale times the CAD scale.
 * The main geometry component holds a geometry cache that exists only between BeforeSolveInstance
 * and AfterSolveInstance, and its obsolete subclass inherits that lifecycle. The manifold solid
 * component resolves one faceted brep, through one level of mapped item if needed, and moves it by
 * the product placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Rhino.Geometry;
using Rhino.UI;
using Rhino.Geometry.Collections;
using System.Runtime.InteropServices;
using Grasshopper.Kernel.Special;
using Grasshopper;
using Rhino;
using Eto.Forms;
using Grasshopper.Kernel.Attributes;
using Rhino.Collections;
using Microsoft.VisualBasic;
using System.ServiceModel.Syndication;
using System.Security.AccessControl;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component that reads one IfcObjectDefinition and spreads its id, name, description
    /// and inverse relationships over ten outputs.
    /// </summary>
    public class prireVikObjectDefinition_OBSOLETE : prireVikImportComponent
    {
        public prireVikObjectDefinition_OBSOLETE()
          : base("IFC Properties", "IFC Properties",
              "prireVikObjectDefinition_OBSOLETE",
              ao.ifc, "attributes")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCObjectDefinition", "OD", "IfcObjectDefinition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GlobalId", "ID", "IFC GlobalId", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "IFC Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "IFC Description", GH_ParamAccess.item);
            pManager.AddGenericParameter("HasAssignments", "Assign", "IfcRel● that can be assigned to IfcObjects", GH_ParamAccess.list);
            pManager.AddGenericParameter("Nests", "Nests", "IfcRelNests that connect IfcObjectDefinition in a whole/part relationship", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsNestedBy", "IsNestedBy", "IfcRelNests that connect IfcObjectDefinition in a whole/part relationship", GH_ParamAccess.list);
            pManager.AddGenericParameter("HasContext", "HasContext", "HasContext", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsDecomposedBy", "IsDecomposedBy", "IsDecomposedBy", GH_ParamAccess.list);
            pManager.AddGenericParameter("Decomposes", "Decomposes", "Decomposes", GH_ParamAccess.item);
            pManager.AddGenericParameter("HasAssociations", "HasAssociations", "HasAssociations", GH_ParamAccess.list);
        }

        /// <summary>
        /// Outputs tied to a single relation (Nests, HasContext, Decomposes) are set only when that
        /// relation exists. The nested and decomposing child lists are set only when at least one
        /// child is found. HasAssignments and HasAssociations are always set, possibly as empty
        /// lists.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectDefinition goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            ZenviNia.Ifc.IfcObjectDefinition od = (ZenviNia.Ifc.IfcObjectDefinition)(goo.Value);
            if (od == null)
                return;

            DA.SetData(0, new GH_String(od.GlobalId));
            DA.SetData(1, new GH_String(od.Name));
            DA.SetData(2, new GH_String(od.Description));
            DA.SetDataList(3, od.HasAssignments.ToList().ConvertAll(x => new GH_IFCRoot(x)));
            // Nests points from this object to its whole, so output 4 is the relating parent
            // object, not the relation itself.
            if (od.Nests != null)
                DA.SetData(4, GH_IFCObjectDefinition.Convert(od.Nests.RelatingObject));
            // IsNestedBy can hold several IfcRelNests, and the related objects of all of them are
            // merged into one flat list. For example, two relations with 2 and 3 parts give 5
            // items on output 5.
            List<ZenviNia.Ifc.IfcObjectDefinition> children = new List<ZenviNia.Ifc.IfcObjectDefinition>();
            foreach (ZenviNia.Ifc.IfcRelNests rn in od.IsNestedBy)
                children.AddRange(rn.RelatedObjects);
            if (children.Count > 0)
                DA.SetDataList(5, children.ConvertAll(x => GH_IFCObjectDefinition.Convert(x)));
            // Output 6 wraps the context the object is declared in, not the declaring relation.
            if (od.mHasContext != null)
                DA.SetData(6, new GH_IFCContext(od.mHasContext.RelatingContext));
            // The same list is reused for the aggregation children, so it has to be emptied after
            // the nested children were sent to output 5.
            children.Clear();
            foreach (ZenviNia.Ifc.IfcRelAggregates rn in od.mIsDecomposedBy)
                children.AddRange(rn.RelatedObjects);
            if (children.Count > 0)
                DA.SetDataList(7, children.Select(x => GH_IFCObjectDefinition.Convert(x)));
            if (od.mDecomposes != null)
                DA.SetData(8, GH_IFCObjectDefinition.Convert(od.mDecomposes.RelatingObject));
            DA.SetDataList(9, od.mHasAssociations.ConvertAll(x => new GH_IFCRelAssociates(x)));
        }
        public override System.Guid ComponentGuid { get { return new Guid("244606ac-e2d7-4b06-aab2-6aeb8647094b"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }

    /// <summary>
    /// Converts an IFC product or shape model to a list of Rhino geometry, sharing one geometry
    /// cache across the items of a solution.
    /// </summary>
    public class prireVikProductGeometry : prireVikImportComponent
    {
        /// <summary>
        /// Passed to every generation call during a solution. It is created in BeforeSolveInstance
        /// and dropped in AfterSolveInstance, so it is null outside a solve and nothing is reused
        /// from one solution to the next.
        /// </summary>
        internal  ZenviNia.Ifc.IfcProduct.GeometryCache mCache = null;
        public prireVikProductGeometry()
          : base("IFC Geometry", "geometry",
              "prireVikProductGeometry",
              ao.ifc, "geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddGeometryParameter("IFC Object", "I", "IFC Object", GH_ParamAccess.item);
            int p2 = pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance", GH_ParamAccess.item);
            int p3 = pManager.AddNumberParameter("Angle", "Ang", "Angle", GH_ParamAccess.item);
            // Inputs 1 and 2 have no default and are not optional, so they must be supplied;
            // inputs 3 to 6 fall back to the defaults given here.
            pManager.AddNumberParameter("MeshFromRhino", "RM", "Angle in Radians Rhino Mesher", GH_ParamAccess.item, 0.0017453292519943296);
            pManager.AddBooleanParameter("ConnectedFaceSetsAsMesh", "CF", "IfcConnectedFaceSet Geometry export as Rhino Mesh", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("IgnoreUnsuccessfulBooleanDifference", "BD", "Ignore IfcBooleanResult where second operand does not overlap first or exported as solid result", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("MeshUnweld", "MU", "Angle Mesh Unweld Threshold in Radians - if >0.01, Unwelds Mesh", GH_ParamAccess.item, 0.3839724354387525);
            pManager.AddTextParameter("IfcTypeFilter", "IfcT", "Optional Regular Expression(regex) pattern to filter IfcElements based on IfcType\r\nNot applicable on import to Rhino", GH_ParamAccess.item);
            pManager.AddTextParameter("LayerFilter", "Filter", "Optional Regular Expression (regex) for Layer based filter\r\nMatch IfcElement.Name for solid model based objects\r\nMatch IfcTriangulatedFaceSet.Name for triangulated meshes\r\nNot applicable on import to Rhino", GH_ParamAccess.item);
            // Only the two regex filters at indices 7 and 8 are optional; these indices depend on
            // the registration order above.
            pManager[7].Optional = pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Representation as Rhino geometry", GH_ParamAccess.list);
        }

        /// <summary>
        /// Reads inputs by index in registration order: input 1 goes into tol1000, and input 2 into
        /// tol, which starts from the model database tolerance. The local defaults repeat the
        /// parameter defaults, so a GetData that returns false leaves the same values in place.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGEntity goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            BaseClassIfc peh = goo.Value;
            double tol = peh.Database.Tolerance, tol1000 = .001, tolAngle = 0.0017453292519943296;
            double tolAngleModel = 0.3839724354387525;
            DA.GetData(1, ref tol1000);
            DA.GetData(2, ref tol);
            DA.GetData(3, ref tolAngle);
            bool cfsAsMesh = true, ignoreUnsuccessfulBoolean = true;
            DA.GetData(4, ref cfsAsMesh);
            DA.GetData(5, ref ignoreUnsuccessfulBoolean);
            DA.GetData(6, ref tolAngleModel);
            // The constructor takes tol1000, tol and the angle in that order; the flags and unweld
            // angle are then set on the instance.
            ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions gNewOps = new ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions(tol1000, tol, tolAngle);
            gNewOps.ConnectedFaceSetsAsMesh = cfsAsMesh;
            gNewOps.IgnoreUnsuccessfulBooleanDifference = ignoreUnsuccessfulBoolean;
            gNewOps.MeshUnweldAngleRadians = tolAngleModel;
            string filter = "", layerFilter = "";
            DA.GetData(7, ref filter);
            DA.GetData(8, ref layerFilter);
            // Both filters write Pattern on the same StyleSettings instance, so when both are
            // given the layer pattern replaces the type pattern. When neither is given,
            // StyleContext keeps whatever value the options object starts with.
            ZenviNia.Ifc.IfcStyledItem.StyleSettings ctxt = new ZenviNia.Ifc.IfcStyledItem.StyleSettings();
            if (!string.IsNullOrEmpty(filter))
            {
                ctxt.Pattern = new System.Text.RegularExpressions.Regex(filter);
                gNewOps.StyleContext = ctxt;
            }
            if (!string.IsNullOrEmpty(layerFilter))
            {
                ctxt.Pattern = new System.Text.RegularExpressions.Regex(layerFilter);
                gNewOps.StyleContext = ctxt;
            }
            List<GeometryBase> geom = null;
            // An IfcProduct goes through GenerateGeometry with the cache. An IfcShapeModel is
            // converted directly with a null first argument, and its failure count is not read.
            // Any other entity raises an error and leaves the output empty.
            IfcProduct ep = peh as IfcProduct;
            if (ep != null)
            {
                geom = ep.GenerateGeometry(gNewOps, mCache);
            }
            else
            {
                IfcShapeModel sm = peh as IfcShapeModel;
                if (sm != null)
                {
                    int failures = 0;
                    geom = sm.GetRhinoGeometry(null, gNewOps, mCache, ref failures);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcType not currently support " + peh);
            }
            // A null list, like an empty one below, sets no output.
            if (geom == null)
                return;
            if (geom.Count > 0)
            {
                // The factor to Rhino units is the model's ScaleSI times mScaleToCAD; for example,
                // 0.001 and 1000 give 1. Any value within 1e-9 of 1 counts as 1, and the geometry
                // is output unscaled.
                double scale = peh.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                if (Math.Abs(scale - 1) > 0.000000001)
                {
                    List<GeometryBase> scaled = new List<GeometryBase>();
                    foreach (GeometryBase gb in geom)
                    {
                        // Each item is duplicated before scaling, so the objects returned by the
                        // generation call stay at model scale.
                        GeometryBase ngb = gb.Duplicate();
                        ngb.Scale(scale);
                        scaled.Add(ngb);
                    }
                    DA.SetDataList(0, scaled);
                }
                else
                    DA.SetDataList(0, geom);
            }
        }
        public override Guid ComponentGuid { get { return new System.Guid("405a3ebf-0ffc-4ccf-a60e-aafcdfc2cfb0"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;

        /// <summary>
        /// Grasshopper calls this once before all SolveInstance iterations of a solution, so every
        /// item in that run shares one fresh cache.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            mCache = new IfcProduct.GeometryCache();
        }
        /// <summary>
        /// Releases the cache after the last iteration of the solution.
        /// </summary>
        protected override void AfterSolveInstance()
        {
            base.AfterSolveInstance();
            mCache = null;
        }
    }

    /// <summary>
    /// Outputs a product's geometry as one Brep. It accepts only a primary representation holding
    /// one IfcFacetedBrep, or one IfcMappedItem whose source holds one IfcFacetedBrep.
    /// </summary>
    public class prireVikProductManifoldSolid : prireVikImportComponent
    {
        public prireVikProductManifoldSolid()
          : base("Ifc Product Manifold Solid", "Manifold",
              "prireVikProductManifoldSolid",
              ao.ifc, "geometry")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddGeometryParameter("IFCObject", "IFC", "IFC Object", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance1000", "Tol1000", "Manufacturing Tolerance based on jobsite measurements in 1000s of base unit", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle", "Ang", "Angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("MeshFromRhino", "RMa", "Angle in Radians Rhino Mesher", GH_ParamAccess.item, 0.0017453292519943296);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "Brep", "Brep representation", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            ZenviNia.Ifc.IfcProduct peh = (ZenviNia.Ifc.IfcProduct)(goo.Value);
            if (peh == null)
                return;
            // As in the geometry component, input 1 feeds tol1000 and input 2 overrides the
            // database tolerance.
            double tol = peh.Database.Tolerance, tol1000 = .001;
            double tolAngle = 0.0017453292519943296;
            DA.GetData(1, ref tol1000);
            DA.GetData(2, ref tol);
            DA.GetData(3, ref tolAngle);
            ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions gNewOps = new ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions(tol1000, tol, tolAngle);
            // Faceted geometry is built as a Brep here, not as a mesh, because the output
            // parameter is a Brep.
            gNewOps.ConnectedFaceSetsAsMesh = false;
            ZenviNia.Ifc.IfcShapeModel sm = peh.Representation.SelectPrimaryRepresentation();
            // A single item is required; with two or more, the component stops with an error and
            // sets no output.
            if (sm.Items.Count != 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expected single 'DB' shape representation on " + peh);
                return;
            }
            ZenviNia.Ifc.IfcRepresentationItem ri = sm.Items.First();
            // The product placement is taken first so that a mapped item can add its own transform
            // to it.
            Transform trans = peh.PlacementTransform();
            ZenviNia.Ifc.IfcFacetedBrep fb = ri as ZenviNia.Ifc.IfcFacetedBrep;
            if(fb==null)
            {
                ZenviNia.Ifc.IfcMappedItem mi = ri as ZenviNia.Ifc.IfcMappedItem;
                if(mi!=null)
                {
                    ZenviNia.Ifc.IfcShapeModel sm2 = mi.MappingSource.MappedRepresentation;
                    if (sm2.Items.Count == 1)
                        fb = sm2.Items.First() as ZenviNia.Ifc.IfcFacetedBrep;
                    // With Rhino's Transform product, trans times the mapping applies the mapping
                    // target first and the placement second. The transform is combined even when
                    // the mapped source has several items, but fb then stays null and the error
                    // below is raised.
                    trans *= mi.MappingTarget.Transform();
                }
            }
            if (fb == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expected single 'DB' shape representation on " + peh);
                return;
            }
            // The brep is built in the representation's local coordinates and then moved by the
            // combined transform; a null result sets no output.
            Brep b = fb.getBrep(gNewOps, null);
            if (b != null)
            {
                b.Transform(trans);
                DA.SetData(0, b);
            }
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("ecebe964-8b17-4c19-9c61-45c0608727cb"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    } 
    /// <summary>
    /// Older input layout of the geometry component: it keeps the parent's cache lifecycle but
    /// reads only the object, two numbers and two filters.
    /// </summary>
    public class prireVikProductGeometry2_OBSOLETE : prireVikProductGeometry
    {
        public prireVikProductGeometry2_OBSOLETE()
          : base()
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddGeometryParameter("IFCObject", "IFC", "IFC Object", GH_ParamAccess.item);
            int p2 = pManager.AddNumberParameter("Angle", "Ang", "Angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("MeshFromRhino", "RM", "Angle in Radians Rhino Mesher", GH_ParamAccess.item, 0.0017453292519943296);
            pManager.AddTextParameter("Filter", "Filter", "Optional Regular Expression (regex) for Layer based filter\r\nMatch IfcElement.Name for solid model based objects\r\nMatch IfcTriangulatedFaceSet.Name for triangulated meshes", GH_ParamAccess.item);
            pManager.AddTextParameter("IfcT", "IfcTypeFilter", "Optional Regular Expression(regex) pattern to filter IfcElements based on IfcType", GH_ParamAccess.item);
            pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "Geometry", "Representation as Rhino geometry", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // SolveInstanceIFCImport is called instead of base.SolveInstance, because the base
            // here is the parent geometry component, whose solve reads a different input layout.
            SolveInstanceIFCImport(DA);
            GH_IFCProduct goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            ZenviNia.Ifc.IfcProduct peh = (ZenviNia.Ifc.IfcProduct)(goo.Value);
            if (peh == null)
                return;
            double tol = peh.Database.Tolerance, tol1000 = .001, tolAngle = 0.0017453292519943296;
            // Input 1, registered as Angle, fills tol1000, and input 2, MeshFromRhino, fills the
            // angle; tol always stays the database tolerance.
            DA.GetData(1, ref tol1000);
            DA.GetData(2, ref tolAngle);
            ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions gNewOps = new ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions(tol1000, tol, tolAngle);
            string filter = "", ifcTypeFilter = "";
            DA.GetData(3, ref filter);
            DA.GetData(4, ref ifcTypeFilter);
            // As in the parent, both filters share one StyleSettings, so the type filter pattern
            // replaces the layer filter pattern when both are set.
            ZenviNia.Ifc.IfcStyledItem.StyleSettings context = new ZenviNia.Ifc.IfcStyledItem.StyleSettings();
            if (!string.IsNullOrEmpty(filter))
            {
                context.Pattern = new System.Text.RegularExpressions.Regex(filter);
                gNewOps.StyleContext = context;
            }
            if (!string.IsNullOrEmpty(ifcTypeFilter))
            {
                context.Pattern = new System.Text.RegularExpressions.Regex(ifcTypeFilter);
                gNewOps.StyleContext = context;
            }
            // Only IfcProduct entities are handled here; mCache is the one the inherited
            // BeforeSolveInstance created for this solution.
            List<GeometryBase> geom = peh.GenerateGeometry(gNewOps, mCache);
            if (geom == null)
                return;
            if (geom.Count > 0)
            {
                // Unlike the parent, every item is duplicated and scaled, even when the factor is
                // 1.
                double scale = peh.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
                List<GeometryBase> scaled = new List<GeometryBase>();
                foreach (GeometryBase gb in geom)
                {
                    GeometryBase ngb = gb.Duplicate();
                    ngb.Scale(scale);
                    scaled.Add(ngb);
                }
                DA.SetDataList(0, scaled);
            }
            return;
        }
        public override System.Guid ComponentGuid { get { return new System.Guid("ea8cd39d-c7db-4ecc-a004-f6f4f1655f82"); } }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
