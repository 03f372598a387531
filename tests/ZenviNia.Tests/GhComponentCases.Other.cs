using System;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IFC;
using ZenviNia.GH.Revit;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>A material of the Revit project, as a Revit-side component hands it over.</summary>
		static readonly Func<object> s_rvtMaterial = () => new GH_RvtMaterial(new IfcMaterial(belvaFenPriority.Instance.Database, "Concrete"));
		static LineCurve Axis(double z) { return new LineCurve(new Point3d(0, 0, z), new Point3d(6, 0, z)); }
		static readonly Case[] s_other = {
			Inputs("ggCreateRevitMaterialLayer_OBSOLETE", s_rvtMaterial, 0.2),
			Inputs("ggCreateRevitColumnType", "C1", typeof(IfcProfileDef), s_rvtMaterial),
			Inputs("ggCreateRevitFramingType", "B1", typeof(IfcProfileDef), s_rvtMaterial),
			Inputs("ggCreateRevitFoundationType", "F1", typeof(GH_RvtProfileDef), s_rvtMaterial),
			Inputs("ggCreateRevitFraming", null, typeof(GH_RvtMemberType), null, Axis(3)),
			Inputs("ggCreateRevitFraming_OBSOLETE", null, null, null, Axis(3)),
			Inputs("ggCreateRevitFramingSS_OBSOLETE", null, null, null, Axis(3)),
			Inputs("ggCreateRevitWall", null, 3.0, false, Axis(0), 0.0),
			Inputs("ggCreateRevitWall_OBSOLETE", null, 3.0, false, Axis(0), 0.0),
			Inputs("ggCreateRevitFloorType_OBSOLETE", "Floor", null, typeof(GH_RvtMaterialLayer)),
			Inputs("ggCreateRevitRoofTypeSS", "Roof", null, typeof(GH_RvtMaterialLayer)),
			Inputs("ggCreateRevitWallTypeSS_OBSOLETE", "Wall", null, typeof(GH_RvtMaterialLayer)),
			Inputs("ggCreateRevitInstance", typeof(GH_RvtTypeProduct)),
			Inputs("ggCreateRevitArchDirectShape", null, Brep.CreateFromBox(UnitBox()), typeof(GH_GeometryToIfcOptions)),
			Inputs("ggCreateRevitStructDirectShape", null, Brep.CreateFromBox(UnitBox()), typeof(GH_GeometryToIfcOptions)),
			Inputs("ggCreateRevitArchDirectShape_OBSOLETE", null, Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitArchGenericModel", null, null, Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitStructGenericModel", null, null, Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitMass", null, Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitMass_OBSOLETE", null, Brep.CreateFromBox(UnitBox())),
		};
	}
}
