/*
 * Wraps Rhino block definitions as IFC representation maps in three Grasshopper components: one
 * current version and two hidden older ones. The current and second components take block
 * reference text and conversion options, look the text up in the active document's instance
 * definition table and convert the definition with ConvertInstanceDefinitionCached. They output
 * the map together with the definition's name and description. The oldest component instead takes
 * the id of a placed block instance, builds its own meshing options from a fixed tolerance, and
 * also outputs the definition URL. In each of them, the step ids gathered during conversion go to
 * setData with the map's database before the outputs are set.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Ifc;
 
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Converts a Rhino block definition, found by id text, into a representation map and outputs
    /// the block's name and description.
    /// </summary>
    public class ggCreateIFCRepresentationMapFromBlock : ggGHComp
    { 
        public ggCreateIFCRepresentationMapFromBlock() : base(ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlock, ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlock, ggLanguage.IFCModule + ggLanguage.IFCCategory2IFCResource, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCCreateIFCRepresentationMap)
        {}
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is the block reference text, input 1 is a wrapped GH_GeometryToIfcOptions,
            // and input 2 is a boolean, defaulting to true, that is passed to the
            // GenerationFactory.
            int idxGuid = pManager.AddGenericParameter(ggLanguage.IFCConverter2, ggLanguage.IFCBlock + ggLanguage.IFCReference, ggLanguage.IFCBlock + ggLanguage.IFCReference, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggLanguage.IFCoptions, ggLanguage.IFCoptions, ggLanguage.IFCoptions, GH_ParamAccess.item);
            // Because the default is true, an unconnected input still yields a value and does not
            // stop the solve.
            pManager.AddBooleanParameter(ggLanguage.IFCCreateRepMap + ggLanguage.IFCStore, ggLanguage.IFCCreateRepMap + ggLanguage.IFCStore, ggLanguage.IFCCreateRepMap + ggLanguage.IFCStore, GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The outputs, in order, are the map, the definition's name and its description; this
            // matches the SetData indices at the end of SolveInstance.
            int idxRM = pManager.AddGeometryParameter(ggLanguage.IFCRepresentationMaps + ggLanguage.IFCReference, ggLanguage.IFCrepMap, ggLanguage.IFCRepresentationMaps + ggLanguage.IFCReference, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, ggLanguage.IFCName, ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.IFCDescription + ggLanguage.IFCDescriptionAdd, ggLanguage.IFCdataSource, ggLanguage.IFCDescription, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string guid = "";
            if (!DA.GetData(0, ref guid))
                return;
            GH_GeometryToIfcOptions options = null;
            bool flag = true;
            // The options and the boolean are both required here; if either has no value, the
            // solve ends without a message.
            if (!DA.GetData(1, ref options) || !DA.GetData(2, ref flag))
                return;
            Rhino.RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The text is looked up in the active document's instance definition table; a failed
            // lookup is reported with the text appended to the message.
            InstanceDefinition idef = doc.InstanceDefinitions.Find(guid);
            if (idef == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.IFCErrorNoRepMap + guid);
                return;
            }
            List<int> ids = new List<int>();
            // The flag from input 2 configures the factory used for this conversion, whereas the
            // second, hidden component always passes false.
            GenerationFactory factory = new GenerationFactory(flag);
            // Converts the definition into the shared database and fills ids and
            // mGeneratedObjects. A null result means the conversion failed; it is reported and
            // nothing is output.
            IfcRepresentationMap antity = IfcRepresentationMap.ConvertInstanceDefinitionCached(belvaFenPriority.Instance.Database, idef, options.Value, doc, ids, mGeneratedObjects, factory);
            if(antity == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.IFCErrorConvertRepMap + guid);
                return;
            }
            GH_IFCRepresentationMap obj = new GH_IFCRepresentationMap(antity);
            // setData uses the map's own database together with the ids gathered during the
            // conversion.
            setData(antity.Database, ids);
            DA.SetData(0, obj);
            DA.SetData(1, idef.Name);
            DA.SetData(2, idef.Description);
        }
        /// <summary>
        /// Grasshopper recognises this component in saved definitions by this fixed id; each of the
        /// three components here has its own.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("D32BC1EC-9B1A-4e6d-9003-971949BBB8FB"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfl; } }
    }
    /// <summary>
    /// Older version of the component above, without the boolean input; it always converts with a
    /// factory built from false.
    /// </summary>
    public class ggCreateIFCRepresentationMapFromBlock2_OBSOLETE : ggGHComp
    {
        public ggCreateIFCRepresentationMapFromBlock2_OBSOLETE() : base(ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlock2_OBSOLETE, ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlock2, ggLanguage.IFCModule + ggLanguage.IFCCategory2IFCResource, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCCreateIFCRepresentationMap)
        { }
        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar while still letting existing
        /// definitions that use it load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int idxGuid = pManager.AddGenericParameter(ggLanguage.IFCConverter2, ggLanguage.IFCConverter2NickName, ggLanguage.IFCConverter2, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggLanguage.IFCoptions, ggLanguage.IFCoptions, ggLanguage.IFCoptions, GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int idxRM = pManager.AddGeometryParameter(ggLanguage.IFCRepresentationMaps, ggLanguage.IFCRepresentationMaps, ggLanguage.IFCRepresentationMaps, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCNickName, ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.IFCDescription, ggLanguage.IFCdataSource, ggLanguage.IFCDescription, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string guid = "";
            if (!DA.GetData(0, ref guid))
                return;
            GH_GeometryToIfcOptions options = null;
            // If the options have no value, the solve ends here, because options.Value is used in
            // the conversion below.
            if (!DA.GetData(1, ref options))
                return;
            Rhino.RhinoDoc doc = RhinoDoc.ActiveDoc;
            InstanceDefinition idef = doc.InstanceDefinitions.Find(guid);
            if (idef == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.IFCErrorNoRepMap + guid);
                return;
            }
            List<int> ids = new List<int>();
            GenerationFactory factory = new GenerationFactory(false);
            IfcRepresentationMap antity = IfcRepresentationMap.ConvertInstanceDefinitionCached(belvaFenPriority.Instance.Database, idef, options.Value, doc, ids, mGeneratedObjects, factory);
            if (antity == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.IFCErrorConvertRepMap + guid);
                return;
            }
            GH_IFCRepresentationMap obj = new GH_IFCRepresentationMap(antity);
            setData(antity.Database, ids);
            DA.SetData(0, obj);
            DA.SetData(1, idef.Name);
            DA.SetData(2, idef.Description);
        }
        public override Guid ComponentGuid { get { return new Guid("9D6D48F7-8723-49f5-899B-0EF03CED0F38"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfl; } }
    }
    
    /// <summary>
    /// Oldest version: it takes the Guid of a placed block instance rather than reference text, and
    /// it outputs the definition URL as a fourth value.
    /// </summary>
    public class ggCreateIFCRepresentationMapFromBlock_OBSOLETE : ggGHComp
    {
        public ggCreateIFCRepresentationMapFromBlock_OBSOLETE() : base(ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlockOBSOLETE, ggLanguage.IFCModule + ggLanguage.IFCResourceIFCRepresentationMapFromBlockOBSOLETE, ggLanguage.IFCModule + ggLanguage.IFCCategory2IFCResource, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCCreateIFCRepresentationMap)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int idxGuid = pManager.AddGenericParameter(ggLanguage.RhinoInstanceDefinition, ggLanguage.RhinoInstanceDefinition, ggLanguage.RhinoInstanceDefinition, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
           int idxRM = pManager.AddGeometryParameter(ggLanguage.IFCRepresentationMaps, ggLanguage.IFCRepresentationMaps, ggLanguage.IFCRepresentationMaps, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, ggLanguage.RhinoInstanceDefinition + ggLanguage.IFCName, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.IFCDescription, ggLanguage.IFCdataSource, ggLanguage.IFCDescription, GH_ParamAccess.item);
            // The fourth output holds the definition's URL and is set at index 3.
            pManager.AddTextParameter(ggLanguage.IFCURL, ggLanguage.IFCURLdataSource, ggLanguage.IFCURL, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Guid guid = System.Guid.Empty;
            // The return value is ignored. With no input, guid stays Guid.Empty, the lookup finds
            // nothing and the error below is raised.
            DA.GetData(0, ref guid);
            // This yields null when there is no active document, no object with this id, or an
            // object that is not a block instance.
            Rhino.DocObjects.InstanceObject blockInstance = RhinoDoc.ActiveDoc ==null ? null : RhinoDoc.ActiveDoc.Objects.Find(guid) as Rhino.DocObjects.InstanceObject;
            if (blockInstance == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggLanguage.IFCClickGetIFCGeometry);
                return;
            }
            MeshingParameters mp = MeshingParameters.Minimal;
            // The tolerance scales with mScaleFromCAD, and the minimum edge length is five times
            // the tolerance; with a scale of 1, that gives 0.25 and 1.25.
            mp.Tolerance = .25 * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
            mp.MinimumEdgeLength = 5 * mp.Tolerance;
            List<int> ids = new List<int>();
            GenerationFactory factory = new GenerationFactory(false);
            // Unlike the newer versions, this passes the instance object itself. Its options are
            // built from the database tolerance, the meshing parameters above and the database.
            IfcRepresentationMap antity = IfcRepresentationMap.convertInstanceDefinition(belvaFenPriority.Instance.Database, blockInstance, new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, mp, belvaFenPriority.Instance.Database), ids, mGeneratedObjects, factory);
            GH_IFCRepresentationMap obj = new GH_IFCRepresentationMap(antity);
            setData(antity.Database, ids);
            DA.SetData(0, obj);
            // The name, description and URL come from the instance's block definition, not from
            // the instance object.
            DA.SetData(1, blockInstance.InstanceDefinition.Name);
            DA.SetData(2, blockInstance.InstanceDefinition.Description);
            DA.SetData(3, blockInstance.InstanceDefinition.Url);
        }
        public override Guid ComponentGuid { get { return new Guid("68426418-F82E-444a-A484-BB68BE760FEC"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfl; } }
    }
}
