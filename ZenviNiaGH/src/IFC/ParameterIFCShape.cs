using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The geometry conversion options input of the shape component.
    /// </summary>
    public class ggGeometryToIfcOptionsParameter : GH_PersistentParam<GH_GeometryToIfcOptions>
    {
        public ggGeometryToIfcOptionsParameter()
          : base(new GH_InstanceDescription("Conversion Options", "Options", "Provide Geometry Conversion Options", norteVio.categoryIFC, "Create"))
        { }

        public override Guid ComponentGuid { get { return new Guid("02C5C286-851B-496C-9753-96B9B3D4D77D"); } }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override GH_GetterResult Prompt_Plural(ref List<GH_GeometryToIfcOptions> values) { return GH_GetterResult.accept; }
        protected override GH_GetterResult Prompt_Singular(ref GH_GeometryToIfcOptions value) { return GH_GetterResult.cancel; }
    }
    /// <summary>
    /// The styled item input of the shape component; it takes any IFC entity, so a surface style
    /// comes in as well.
    /// </summary>
    public class ParamIfcStyledItem : GH_PersistentParam<GH_IFCEntity>
    {
        public ParamIfcStyledItem()
          : base(new GH_InstanceDescription("IfcStyledItem", "StyledItem", "IfcStyledItem", norteVio.categoryIFC, "Create"))
        { }

        public override Guid ComponentGuid { get { return new Guid("B804AC14-0DF9-4E95-8D6F-6569A553724D"); } }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override GH_GetterResult Prompt_Plural(ref List<GH_IFCEntity> values) { return GH_GetterResult.accept; }
        protected override GH_GetterResult Prompt_Singular(ref GH_IFCEntity value) { return GH_GetterResult.cancel; }
    }
}
