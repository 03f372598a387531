/*
 * Defines Grasshopper components that take one wrapped IFC context or project and spread its
 * attributes over fixed output slots. Identifiers, names and descriptions come out as text;
 * representation contexts, units, declared types and spatial elements come out wrapped in
 * Grasshopper goo. Each SolveInstance first calls the base SolveInstance, which runs
 * SolveInstanceIFCImport. It then reads input 0, stores the entity's database in the inherited
 * mModel field (every component except prireVikProjectSS2_OBSOLETE does this) and writes outputs
 * by the same indices that RegisterOutputParams declared. The _OBSOLETE classes keep older output
 * layouts under their own component ids, while the current context and project components sit in
 * the tertiary group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The current context component. Output 6 lists each unit of the context's unit assignment
    /// separately, with one converted entity per unit.
    /// </summary>
    public class prireVikContext : prireVikImportComponent
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// The name, nickname, description, category and subcategory all come from awn.uzl lookups.
        /// ao.bla is prefixed to the name, ao.blc to the subcategory, and ao.bkx is passed as the
        /// category.
        /// </summary>
        public prireVikContext() : base(ao.bla + awn.uzl(136739), awn.uzl(136767), awn.uzl(136903), ao.bkx, ao.blc + awn.uzl(136913))
        { Hidden = true; }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This is the only input. SolveInstance reads it at index 0 into a GH_IFCContext.
            pManager.AddGeometryParameter(awn.uzl(136930), awn.uzl(136937), awn.uzl(136930), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs 0 to 6 follow declaration order, and SolveInstance writes them by these same
            // indices. Inserting or reordering a parameter here needs matching changes below, and
            // it changes the layout that saved definitions were wired to.
            pManager.AddTextParameter(awn.uzl(136951), awn.uzl(136956), awn.uzl(136954), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(136844), awn.uzl(136841), awn.uzl(136872), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(135491), awn.uzl(134757), awn.uzl(134755), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(134691), awn.uzl(134697), awn.uzl(134691), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(134711), awn.uzl(134904), awn.uzl(134711), GH_ParamAccess.item);
            // Outputs 5 and 6 are lists: 5 receives the representation contexts and 6 the
            // individual units.
            pManager.AddGenericParameter(awn.uzl(134790), awn.uzl(134811), awn.uzl(134790), GH_ParamAccess.list);
            pManager.AddGenericParameter(awn.uzl(134809), awn.uzl(133461), awn.uzl(134809), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs the base class's import step before the input is read.
            base.SolveInstance(DA);
            GH_IFCContext gc = null;
            // When input 0 yields nothing, GetData returns false and every output stays unset for
            // this iteration.
            if (DA.GetData(0, ref gc))
            {
                IfcContext context = (IfcContext)gc.Value;
                // Stores the context's database in the inherited mModel field.
                mModel = context.Database;
                if (context != null)
                {
                    DA.SetData(0, context.GlobalId);
                    DA.SetData(1, context.Name);
                    DA.SetData(2, context.Description);
                    DA.SetData(3, context.LongName);
                    DA.SetData(4, context.Phase);
                    // Each representation context is wrapped through
                    // GH_IFCRepresentationContext.Create. ConvertAll keeps the order and count of
                    // the source list, so output 5 has one item per context.
                    DA.SetDataList(5, context.RepresentationContexts.ConvertAll(x => GH_IFCRepresentationContext.Create(x)));
                    // With no unit assignment, output 6 is left unset rather than set to an empty
                    // list.
                    IfcUnitAssignment ua = context.UnitsInContext;
                    if (ua != null)
                    {
                        List<object> units = new List<object>();
                        // Each unit goes through GH_IFCEntity.Convert on its own, so an assignment
                        // holding three units gives a three-item list at output 6.
                        foreach (IfcUnit unit in ua.Units)
                            units.Add(GH_IFCEntity.Convert(unit));
                        DA.SetDataList(6, units);
                    }
                }
            }
        }
        /// <summary>
        /// The id string is read through awn.uzl. Grasshopper matches saved components by this id,
        /// so changing it detaches existing definitions from this class.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(133575)); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }

    }
    /// <summary>
    /// Kept so that existing definitions still load; it is hidden from the toolbar through the
    /// hidden and obscure exposure flags. It matches prireVikContext except that output 6 is a single
    /// item.
    /// </summary>
    public class prireVikContext_OBSOLETE : prireVikImportComponent
    {
        public override GH_Exposure Exposure { get {return GH_Exposure.hidden | GH_Exposure.obscure | GH_Exposure.primary; } }
        public prireVikContext_OBSOLETE() : base(ao.bla + awn.uzl(137381), awn.uzl(138077), awn.uzl(137993), ao.bkx, ao.blc + awn.uzl(138191))
        { Hidden = true; }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(138223), awn.uzl(137823), awn.uzl(138223), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)  
        {
            pManager.AddTextParameter(awn.uzl(137821), awn.uzl(137970), awn.uzl(137968), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(132960), awn.uzl(132993), awn.uzl(131491), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(131143), awn.uzl(131185), awn.uzl(131199), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(131983), awn.uzl(132008), awn.uzl(131983), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(131687), awn.uzl(131704), awn.uzl(131687), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(131590), awn.uzl(131615), awn.uzl(131590), GH_ParamAccess.list);
            // Output 6 is declared as a single item, matching the one GH_IFCEntity that
            // SolveInstance writes for the whole unit assignment.
            pManager.AddGenericParameter(awn.uzl(131613), awn.uzl(131628), awn.uzl(131613), GH_ParamAccess.item);
        }
        /// <summary>
        /// Matches prireVikContext.SolveInstance through output 5; only the unit output differs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCContext gc = null;
            if (DA.GetData(0, ref gc))
            {
                IfcContext context = (IfcContext)gc.Value;
                mModel = context.Database;
                if (context != null)
                {
                    DA.SetData(0, context.GlobalId);
                    DA.SetData(1, context.Name);
                    DA.SetData(2, context.Description);
                    DA.SetData(3, context.LongName);
                    DA.SetData(4, context.Phase);
                    DA.SetDataList(5, context.RepresentationContexts.ConvertAll(x => GH_IFCRepresentationContext.Create(x)));
                    IfcUnitAssignment ua = context.UnitsInContext;
                    // The whole unit assignment is wrapped as one entity instead of being split
                    // into units, and nothing is written when it is null.
                    if (ua != null)
                        DA.SetData(6, new GH_IFCEntity(ua));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(131626)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }

    }
    /// <summary>
    /// The current project component. Besides the project's text attributes, it outputs the root
    /// spatial element, the representation contexts and the declared types.
    /// </summary>
    public class prireVikProject : prireVikImportComponent
    {
        public override GH_Exposure Exposure {get { return GH_Exposure.tertiary; } }
        public prireVikProject() : base(ao.bla + awn.uzl(195883), awn.uzl(196061), awn.uzl(196086), ao.bkx, ao.blc + awn.uzl(195968))
        { Hidden = true;}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(195999), awn.uzl(196003), awn.uzl(195999), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output order is three text values, a geometry slot for the root spatial element,
            // two more text values, and then two generic outputs for representation contexts and
            // declared types. SolveInstance relies on this order.
            pManager.AddTextParameter(awn.uzl(196011), awn.uzl(195797), awn.uzl(195795), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(195813), awn.uzl(195822), awn.uzl(191855), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(191906), awn.uzl(191926), awn.uzl(191924), GH_ParamAccess.item);
            pManager.AddGeometryParameter(awn.uzl(191556), awn.uzl(191578), awn.uzl(191556), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(191576), awn.uzl(192273), awn.uzl(191576), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(192287), awn.uzl(192311), awn.uzl(192287), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(192487), awn.uzl(192492), awn.uzl(192490), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(192389), awn.uzl(192411), awn.uzl(192389), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProject gc = null;
            if (DA.GetData(0, ref gc))
            {
                IfcProject project = (IfcProject)gc.Value;
                // Records the project's database in mModel, as the context components do.
                mModel = project.Database;
                if (project != null)
                {
                    DA.SetData(0, project.GlobalId);
                    DA.SetData(1, project.Name);
                    DA.SetData(2, project.Description);
                        
                    // Output 3 is written only when RootElement returns a spatial element;
                    // otherwise it stays empty.
                    IfcSpatialElement spatialElement = project.RootElement();
                    if(spatialElement != null)
                        DA.SetData(3, GH_IFCSpatialElement.FromSpatialElement(spatialElement));
                    // LongName and Phase are wrapped in GH_String here, while GlobalId, Name and
                    // Description above are passed as plain values.
                    DA.SetData(4, new GH_String(project.LongName));
                    DA.SetData(5, new GH_String(project.Phase));
                    // Only when the project has no representation contexts is the database factory
                    // asked for a Model geometric representation context, before output 6 is
                    // filled. A project that already has contexts is left as it is.
                    if(project.RepresentationContexts.Count == 0)
                        project.Database.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model);
                    // Select yields a lazy sequence that SetDataList enumerates here. The contexts
                    // are therefore read after the possible creation step above.
                    DA.SetDataList(6, project.RepresentationContexts.Select(x => GH_IFCRepresentationContext.Create(x)));
                    // Every declared type goes through GH_IFCTypeObject.Convert, giving one output
                    // item per type in the order DeclaredTypes returns them.
                    DA.SetDataList(7, project.DeclaredTypes().ConvertAll(x=> GH_IFCTypeObject.Convert(x)));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(192081)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }

    }
    /// <summary>
    /// Obsolete project component. Output 6 gives declared types where prireVikProject gives
    /// representation contexts, and output 7 is always the identity transform.
    /// </summary>
    public class prireVikProjectSS3_OBSOLETE : prireVikImportComponent
    {
        /// <summary>
        /// Hidden and obscure keep this class off the toolbar, unlike the tertiary exposure of
        /// prireVikProject.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure | GH_Exposure.primary; } }
        public prireVikProjectSS3_OBSOLETE() : base(ao.bla + awn.uzl(137176), awn.uzl(137205), awn.uzl(137213), ao.bkx, ao.blc + awn.uzl(136804))
        { Hidden = true;}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(136720), awn.uzl(136753), awn.uzl(136720), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(awn.uzl(136853), awn.uzl(136856), awn.uzl(136870), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(133938), awn.uzl(133951), awn.uzl(133949), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(134132), awn.uzl(133871), awn.uzl(133873), GH_ParamAccess.item);
            pManager.AddGeometryParameter(awn.uzl(133761), awn.uzl(133799), awn.uzl(133761), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(133797), awn.uzl(133818), awn.uzl(133797), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(133816), awn.uzl(132418), awn.uzl(133816), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(132416), awn.uzl(132446), awn.uzl(132416), GH_ParamAccess.list);
            // Register_TransformParam gives the last output a transform type, which SolveInstance
            // fills with a value that does not depend on the input.
            pManager.Register_TransformParam(awn.uzl(132444), awn.uzl(132446), awn.uzl(132444), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProject gc = null;
            if (DA.GetData(0, ref gc))
            {
                IfcProject project = (IfcProject)gc.Value;
                mModel = project.Database;
                if (project != null)
                {
                    DA.SetData(0, project.GlobalId);
                    DA.SetData(1, project.Name);
                    DA.SetData(2, project.Description);
                        
                    // As in prireVikProject, output 3 is set only when RootElement returns an
                    // element.
                    IfcSpatialElement spatialElement = project.RootElement();
                    if(spatialElement != null)
                        DA.SetData(3, GH_IFCSpatialElement.FromSpatialElement(spatialElement));
                    DA.SetData(4, new GH_String(project.LongName));
                    DA.SetData(5, new GH_String(project.Phase));
                    DA.SetDataList(6, project.DeclaredTypes().ConvertAll(x=> GH_IFCTypeObject.Convert(x)));
                    DA.SetData(7, new GH_Transform(Transform.Identity));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(132397)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }

    }
    /// <summary>
    /// An older project component that reports the uppermost site and building as separate outputs,
    /// instead of one root spatial element, and puts the GlobalId last.
    /// </summary>
    public class prireVikProjectSS2_OBSOLETE : prireVikImportComponent
    {
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden | GH_Exposure.obscure | GH_Exposure.primary; } }
        public prireVikProjectSS2_OBSOLETE() : base(ao.bla + awn.uzl(132350), awn.uzl(132236), awn.uzl(132244), ao.bkx, ao.blc + awn.uzl(132270))
        { Hidden = true; }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(131507), awn.uzl(131087), awn.uzl(131507), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Five outputs: the name as text, site and building as geometry slots, then the
            // description and GlobalId as text.
            pManager.AddTextParameter(awn.uzl(131085), awn.uzl(131113), awn.uzl(131127), GH_ParamAccess.item);
            pManager.AddGeometryParameter(awn.uzl(131271), awn.uzl(131276), awn.uzl(131271), GH_ParamAccess.item);
            pManager.AddGeometryParameter(awn.uzl(131274), awn.uzl(131295), awn.uzl(131274), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(131293), awn.uzl(194628), awn.uzl(131293), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(194626), awn.uzl(194644), awn.uzl(194626), GH_ParamAccess.item);
        }
        /// <summary>
        /// Unlike the other components here, this method does not assign mModel; it only reads from
        /// the project.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProject gc = null;
            if (DA.GetData(0, ref gc))
            {
                IfcProject project = (IfcProject)gc.Value;
                if (project != null)
                {
                    DA.SetData(0, project.Name);
                    // Site and building are each set only when UppermostSite or UppermostBuilding
                    // returns an element, so either output can stay empty regardless of the other.
                    IfcSite site = project.UppermostSite();
                    if(site != null)
                        DA.SetData(1, new GH_IFCSite(site));
                    IfcBuilding building = project.UppermostBuilding();
                    if(building != null)
                        DA.SetData(2, new GH_IFCBuilding(building));
                    // Description and GlobalId are wrapped in GH_String, whereas the name at
                    // output 0 is passed as a plain value.
                    DA.SetData(3, new GH_String(project.Description));
                    DA.SetData(4, new GH_String(project.GlobalId));
                }
            }
        }
        /// <summary>
        /// This id has to stay unchanged for saved files that contain this component to load it
        /// again.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(194642)); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }

    }
}
