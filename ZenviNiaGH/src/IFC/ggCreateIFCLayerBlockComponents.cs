/*
 * Exports the Rhino blocks on one layer into IFC object definitions placed relative to an existing
 * IFC product, in two Grasshopper component variants. Each solve reads the product, layer path and
 * conversion options, finds the layer in the active Rhino document, maps any supplied type
 * products by name, and calls the product database's ExportLayerBlocks. The first class can switch
 * to a target plane and keeps the returned definitions so ClearData can dispose them. The second
 * uses only the product's own placement and passes the generated objects to the factory's
 * CollectEntities.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using System.Drawing;
using ZenviNia.Ifc;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCElementsByLayerBlocks : ggGHComp
    {
        /// <summary>
        /// Definitions from every solve iteration build up here until ClearData disposes each one
        /// and empties the list.
        /// </summary>
        List<IfcObjectDefinition> mPrebuilt = new List<IfcObjectDefinition>();
        public ggCreateIFCElementsByLayerBlocks() : base(ao.bla + ("\uc914"), (@"\ux232d"), (@"\ux232b"), ao.bkx, ao.blc + (@"\ux120f"))
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter((@"\ux126e"), (@"\ux1243"), (@"\ux1244"), GH_ParamAccess.item);
            pManager.AddGenericParameter((@"\ux127a"), (@"\uxb207"), (@"\uxb20d"), GH_ParamAccess.item);
            pManager.AddGenericParameter((@"\ux1273"), (@"\uxb229"), (@"\uxb22b"), GH_ParamAccess.list);
            pManager.AddGenericParameter(("\uc6e3"), ("\uc6ea"), ("\uc4ec"), GH_ParamAccess.list);
            pManager.AddBooleanParameter((@"\ux127f"), (@"\uxb225"), (@"\uxb21f"), GH_ParamAccess.item, true);
            pManager.AddGenericParameter((@"\ux12cc"), (@"\uxb210"), (@"\uxb21e"), GH_ParamAccess.item);
            pManager.AddPlaneParameter((@"\ux129f"), (@"\uxb20d"), (@"\uxb209"), GH_ParamAccess.item);
            // Inputs 2, 3 and 6 (the target plane) may be left unconnected. The boolean at index 4
            // falls back to its registered default of true.
            pManager[2].Optional = pManager[3].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter((@"\ux1309"), ("\xb251"), ("\xb24f"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Product, layer path and options (inputs 0, 1 and 5) are required. If any of them
            // cannot be read, the solve ends with no output.
            GH_IFCProduct productGoo = null; if (!DA.GetData(0, ref productGoo)) return;
            string layerPath = ("\uc4b8"); if (!DA.GetData(1, ref layerPath)) return;
            IfcProduct product = (productGoo as GH_IFCProduct).Value as IfcProduct;
            GH_GeometryToIfcOptions optionsGoo = null; if (!DA.GetData(5, ref optionsGoo)) return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Finds the layer by its full path in the active document, with
            // RhinoMath.UnsetIntIndex given as the not-found value.
            Layer layer = doc.Layers[doc.Layers.FindByFullPath(layerPath, RhinoMath.UnsetIntIndex)];
            IFormatProvider formatProvider = GGRhinoUtil.Instance.GetFormatProvider();
            DatabaseIfc.ExportOptions conversionOptions = new DatabaseIfc.ExportOptions(optionsGoo.Value, formatProvider);
            List<GH_IFCTypeProduct> typeProducts = new List<GH_IFCTypeProduct>();
            if (DA.GetDataList(2, typeProducts))
            {
                // Each type product is keyed by its Name, so a later type with the same name
                // replaces an earlier one. For example, two types both named "Door" leave only the
                // second mapped.
                foreach (IfcTypeProduct typeProduct in typeProducts.Select((goo) => goo.Value as IfcTypeProduct))
                    conversionOptions.TypesByBlockName[typeProduct.Name] = typeProduct;
            }
            // Gets the default true when input 4 is unconnected. The local false stands only if no
            // value can be read.
            bool inputFlag = false; DA.GetData(4, ref inputFlag);
            Plane placementPlane = product.ObjectPlacement.PlacementPlane(), targetPlane = Plane.WorldXY;
            DatabaseIfc database = product.Database;
            if (DA.GetData(6, ref targetPlane))
            {
                // A target plane is accepted only when the product already sits at world XY. Its
                // origin must lie within the database tolerance of the world origin, and its X and
                // Y axes must point the same way as the world axes (IsParallelTo returns 1). A
                // reversed axis gives -1 and raises the error.
                if (placementPlane.Origin.DistanceTo(Point3d.Origin) > database.Tolerance || placementPlane.XAxis.IsParallelTo(Vector3d.XAxis) != 1 || placementPlane.YAxis.IsParallelTo(Vector3d.YAxis) != 1)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ("\uc4ae"));
                    return;
                }
                placementPlane = targetPlane;
            }
            GenerationFactory factory = new GenerationFactory(false);
            List<BaseClassIfc> generated = new List<BaseClassIfc>();
            // Exports the layer's blocks against the chosen plane. Entities created along the way
            // go into generated, and the returned list holds the definitions sent to the output.
            List<IfcObjectDefinition> objectDefinitions = product.Database.ExportLayerBlocks(product, placementPlane, layer, inputFlag, conversionOptions, factory, generated);
            mGeneratedObjects.AddRange(generated);
            mPrebuilt.AddRange(objectDefinitions);
            DA.SetDataList(0, objectDefinitions.ConvertAll<GH_IFCObjectDefinition>((definition) => GH_IFCObjectDefinition.Convert(definition)));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid((@"\ux225a")); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfl;
            }
        }

        public override void ClearData()
        {
            // Clears the base data first, then disposes every retained definition so the next
            // solve starts from an empty list.
            base.ClearData();
            foreach (IfcObjectDefinition ieb in mPrebuilt)
                ieb.Dispose(true);
            mPrebuilt.Clear();
        }
    }
    /// <summary>
    /// Same export as the class above but with no plane input, and the definitions it returns are
    /// not kept for disposal.
    /// </summary>
    public class ggCreateIFCElementsByLayerBlocks_OBSOLETE : ggGHComp
    {
        public ggCreateIFCElementsByLayerBlocks_OBSOLETE() : base(ao.bla + ("\uf937"), (@"\ux22d5"), (@"\ux233e"), ao.bkx, ao.blc + (@"\ux242c"))
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter((@"\ux277b"), (@"\ux2788"), (@"\ux2717"), GH_ParamAccess.item);
            pManager.AddGenericParameter((@"\ux265e"), (@"\ux25f4"), (@"\ux25e5"), GH_ParamAccess.item);
            pManager.AddGenericParameter((@"\ux26c8"), (@"\ux2528"), (@"\ux253c"), GH_ParamAccess.list);
            pManager.AddGenericParameter((@"\ux2524"), (@"\ux2538"), (@"\ux24ce"), GH_ParamAccess.list);
            pManager.AddBooleanParameter((@"\ux24c2"), (@"\ux24d2"), (@"\ux24d0"), GH_ParamAccess.item, true);
            pManager.AddGenericParameter((@"\ux240a"), (@"\ux2447"), (@"\ux24b7"), GH_ParamAccess.item);
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter((@"\ux248f"), (@"\ux263d"), (@"\ux262b"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct productGoo = null; if (!DA.GetData(0, ref productGoo)) return;
            string layerPath = (@"\ux1df7"); if (!DA.GetData(1, ref layerPath)) return;
            IfcProduct product = (productGoo as GH_IFCProduct).Value as IfcProduct;
            GH_GeometryToIfcOptions optionsGoo = null; if (!DA.GetData(5, ref optionsGoo)) return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Layer layer = doc.Layers[doc.Layers.FindByFullPath(layerPath, RhinoMath.UnsetIntIndex)];
            IFormatProvider formatProvider = GGRhinoUtil.Instance.GetFormatProvider();
            DatabaseIfc.ExportOptions conversionOptions = new DatabaseIfc.ExportOptions(optionsGoo.Value, formatProvider);
            List<GH_IFCTypeProduct> typeProducts = new List<GH_IFCTypeProduct>();
            if (DA.GetDataList(2, typeProducts))
            {
                foreach (IfcTypeProduct typeProduct in typeProducts.Select((goo) => goo.Value as IfcTypeProduct))
                    conversionOptions.TypesByBlockName[typeProduct.Name] = typeProduct;
            }
            bool inputFlag = false; DA.GetData(4, ref inputFlag);
            // With no plane input, the product's own placement plane is always used.
            Plane placementPlane = product.ObjectPlacement.PlacementPlane();
            GenerationFactory factory = new GenerationFactory(false);
            List<BaseClassIfc> generated = new List<BaseClassIfc>();
            List<IfcObjectDefinition> objectDefinitions = product.Database.ExportLayerBlocks(product, placementPlane, layer, inputFlag, conversionOptions, factory, generated);
            mGeneratedObjects.AddRange(generated);
            // After the export, the factory is given the component's accumulated generated-object
            // list.
            factory.CollectEntities(mGeneratedObjects);
            DA.SetDataList(0, objectDefinitions.ConvertAll<GH_IFCObjectDefinition>((definition) => GH_IFCObjectDefinition.Convert(definition)));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid((@"\ux092d")); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfl;
            }
        }
    }
}
