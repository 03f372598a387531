/*
 * Builds the cases for the Revit-side, structural, bake, IDS and BCF components of the partial
 * GhComponentTests class, together with the predicates their Then checks use. Geometry helpers
 * give fixed shapes (a 6-long axis and a closed 4 by 2 outline) plus temp file paths, and entities
 * are made in the database of belvaFenPriority.Instance. Two predicates solve a second instance of
 * a component and then call ClearData. They use the database's StepId lookup to confirm that
 * entities it made are removed again. Entries made with Cannot list a component with a reason text
 * in place of inputs.
 */
using System;
using System.IO;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.GH;
using ZenviNia.GH.IDS;
using ZenviNia.GH.IFC;
using ZenviNia.GH.Revit;
using ZenviNia.IDS;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
	public partial class GhComponentTests
	{
		/// <summary>A material of the Revit project, as a Revit-side component hands it over.</summary>
		static readonly Func<object> s_rvtMaterial = () => new GH_RvtMaterial(new IfcMaterial(belvaFenPriority.Instance.Database, "Concrete"));
		/// <summary>An annotation of the kind (ObjectType) a Revit view component checks for.</summary>
		static Func<object> Annotation(string objectType) { return () => new GH_IFCAnnotation(new IfcAnnotation(belvaFenPriority.Instance.Database) { ObjectType = objectType }); }
		/// <summary>
		/// A 6-long line along X at height z. The framing cases use it at z = 3 and the obsolete
		/// wall at z = 0.
		/// </summary>
		static LineCurve Axis(double z) { return new LineCurve(new Point3d(0, 0, z), new Point3d(6, 0, z)); }
		/// <summary>
		/// A closed 4 by 2 rectangle at height z, with the first point repeated at the end to close
		/// it. The loft joins the ones at 0 and 3, and the slab check uses z = 0.
		/// </summary>
		static PolylineCurve Outline(double z) { return new PolylineCurve(new[] { new Point3d(0, 0, z), new Point3d(4, 0, z), new Point3d(4, 2, z), new Point3d(0, 2, z), new Point3d(0, 0, z) }); }
		/// <summary>
		/// Puts bake and IDS output in the system temp folder under a zenvinia-gh- prefix. A given
		/// name always yields the same path, so repeated runs overwrite the file.
		/// </summary>
		static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "zenvinia-gh-" + name); }
		/// <summary>The plane, in world coordinates, of the half space clipping a wall's body (its top); Plane.Unset when the body is not clipped.</summary>
		static Plane Top(object wall)
		{
			// The cast throws if the output is not an IfcProduct. Only the first item of the first
			// representation is inspected.
			IfcProduct product = (IfcProduct)wall;
			// A body that is not a boolean clipping result with a half-space second operand counts
			// as unclipped.
			if (!(product.Representation.Representations[0].Items[0] is IfcBooleanClippingResult clipped && clipped.SecondOperand is IfcHalfSpaceSolid half))
				return Plane.Unset;
			// The half space's plane is in the wall's local coordinates, so the next step moves it
			// by the placement's transform into world coordinates.
			Plane plane = half.getSurface();
			// For the wall drawn 5 high with a height input of 3, the check expects the origin at
			// z = 3 and a Z axis pointing straight up. For the obsolete wall given 10, it expects
			// the plane's normal tilted π/18 (10 degrees) from world Z.
			plane.Transform(product.ObjectPlacement.Transform());
			return plane;
		}
		/// <summary>Whether the element made is in the group of the element attributes given to the input labelled so.</summary>
		static bool Grouped(Grasshopper.Kernel.GH_Component c, string label)
		{
			// Needs both the labelled input to hold ElementAttributes and the output element to be
			// related to at least one group through HasAssignments. An output that is not an
			// element fails.
			return Labelled(c.Params.Input, label) is ElementAttributes && GhHarness.Out(c, 0) is IfcElement element && element.HasAssignments.OfType<IfcRelAssignsToGroup>().Any();
		}
		/// <summary>Whether the type made carries the common property set named, with IsExternal false as its Is External input is given.</summary>
		static bool NotExternal(Grasshopper.Kernel.GH_Component c, string pset)
		{
			// The ?. turns a missing nominal value into null, and Equals(null, false) fails.
			// Otherwise the boxed value must equal false, so a true value, a missing set or a
			// missing IsExternal property all fail.
			return GhHarness.Out(c, 0) is IfcTypeObject type && type.FindPropertySet(pset) is IfcPropertySet set && set["IsExternal"] is IfcPropertySingleValue v && Equals(v.NominalValue?.Value, false);
		}
		/// <summary>A slab the component makes beside the case (of the case's type, from a closed curve, with a parameter) and then clears, as on its next solve: the property set of its parameters leaves the model with it.</summary>
		static bool SlabPropertiesCleared(Grasshopper.Kernel.GH_Component component, Grasshopper.Kernel.GH_Component given)
		{
			// A text property P with value V, wrapped as the parameter a Revit component takes, so
			// the slab gets a parameter property set that can be cleared.
			object parameter = new GH_RvtParameter(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "P", new IfcText("V"), new System.Collections.Generic.List<int>()));
			// Takes the type the case's component received on its first input. The new component
			// is solved with that type, the 4 by 2 outline at z = 0, nothing on the third input
			// and the parameter in an array.
			GhHarness.Solve(component, given.Params.Input[0].VolatileData.AllData(true).Cast<object>().First(), Outline(0), null, new[] { parameter });
			// The set named Attributes among the sets defining the slab. It is null if the output
			// is not an IfcObject or holds no such set.
			IfcPropertySetDefinition set = (GhHarness.Out(component, 0) as IfcObject)?.IsDefinedBy.SelectMany(r => r.RelatingPropertyDefinition).FirstOrDefault(p => p.Name == "Attributes");
			// ClearData stands in for the clearing that runs before the next solve, which must
			// remove the entities of the last one.
			component.ClearData();
			// Both conditions must hold: the set existed, and its StepId no longer resolves in the
			// shared database.
			return set != null && belvaFenPriority.Instance.Database[set.StepId] == null;
		}
		/// <summary>Whether the type the component makes again from the case's inputs (its profile tapered) takes its end's material profile with it when its data is cleared, as before each solution.</summary>
		static bool TaperEndCleared(Grasshopper.Kernel.GH_Component c)
		{
			// A fresh instance of the case's component type, which needs a parameterless
			// constructor. It is solved with the first value each of the case's inputs held, or
			// null where an input was empty, so clearing it leaves the case's own output alone.
			Grasshopper.Kernel.GH_Component again = GhHarness.Solve((Grasshopper.Kernel.GH_Component)Activator.CreateInstance(c.GetType()), c.Params.Input.Select(p => p.VolatileData.AllData(true).Cast<object>().FirstOrDefault()).ToArray());
			// Single throws unless the taper end set holds exactly one profile, and a material
			// that is not a profile set fails the cast.
			IfcMaterialProfile end = ((IfcMaterialProfileSet)((IfcTypeProduct)GhHarness.Out(again, 0)).MaterialSelect).mTaperEnd.MaterialProfiles.Single();
			// Checked before clearing: the database must return this very object for its StepId.
			bool made = end.Database[end.StepId] == end;
			// Clearing, as happens before each solution, must take the taper end's profile out of
			// the database too.
			again.ClearData();
			return made && end.Database[end.StepId] == null;
		}
		/// <summary>
		/// ResultOf entries name another component of this list. Among the checks, the circular
		/// profile given a diameter of 0.3 must have a radius of 0.15 and call its second input
		/// Diameter. The generic, adaptive and mass models must carry the strings given to them as
		/// Tag or Description. The IDS information's milestone must equal the Design value given to
		/// its Milestone input. The wall type's single layer must be the very layer given to it.
		/// </summary>
		static readonly Case[] s_other = {
			Inputs("ggCreateRevitMaterialLayer_OBSOLETE", s_rvtMaterial, 0.2),
			Inputs("ggCreateRevitColumnType", "C1", new ResultOf("ggCreateRevitProfileTaperDef"), new ResultOf("ggCreateIFCMaterial")).Then(c => GhHarness.Out(c, 0) is IfcColumnType type && ((IfcMaterialProfileSet)type.MaterialSelect).MaterialProfiles.Single().Material == Labelled(c.Params.Input, "Material") && TaperEndCleared(c)),
			Inputs("ggCreateRevitColumn", new ResultOf("ggCreateRevitColumnType"), null, new Line(Point3d.Origin, new Point3d(0, 0, 3)), null, null, null, null, new ResultOf("ggCreateRevitTypeAttributes")).Then(c => Labelled(c.Params.Input, "Type") is IfcTypeProduct type && type.HasPropertySets.Any(p => p.Name == "PSet_DocumentationRevit")),
			Inputs("ggCreateRevitColumnSS_OBSOLETE", null, new ResultOf("ggCreateRevitColumnType"), null, new Line(Point3d.Origin, new Point3d(0, 0, 3))).Then(c => GhHarness.Out(c, 0) is IfcColumn column && column.IsTypedBy.RelatingType == Labelled(c.Params.Input, "Column Type")),
			Inputs("ggCreateRevitColumnSS1_OBSOLETE", new ResultOf("ggCreateRevitColumnType"), null, new Line(Point3d.Origin, new Point3d(0, 0, 3))).Then(c => GhHarness.Out(c, 0) is IfcColumn column && column.IsTypedBy.RelatingType == Labelled(c.Params.Input, "Column Type")),
			Inputs("ggCreateRevitFramingType", "B1", new ResultOf("ggCreateRevitProfileTaperDef"), s_rvtMaterial).Then(TaperEndCleared),
			Inputs("ggCreateRevitFoundationType", "F1", new ResultOf("ggCreateRevitProfileTaperDef"), s_rvtMaterial).Then(TaperEndCleared),
			Inputs("ggCreateRevitFoundation", new ResultOf("ggCreateRevitFoundationType"), null, null, null, new ResultOf("ggCreateRevitTypeAttributes")).Then(c => Labelled(c.Params.Input, "FootingType") is IfcTypeProduct type && type.HasPropertySets.Any(p => p.Name == "PSet_DocumentationRevit")),
			Inputs("GH_RvtCircProfile", null, 0.3).Then(c => c.Params.Input[1].Name == "Diameter" && GhHarness.Out(c, 0) is IfcCircleProfileDef p && p.Radius == 0.15),
			Inputs("ggCreateRevitProfileTaperDef", new ResultOf("GH_RvtRectProfile"), new ResultOf("GH_RvtIProfileDef")),
			Inputs("ggCreateRevitFraming", null, new ResultOf("ggCreateRevitFramingType"), null, Axis(3)),
			Inputs("ggCreateRevitFraming_OBSOLETE", null, new ResultOf("ggCreateRevitFramingType"), null, Axis(3)),
			Inputs("ggCreateRevitFramingSS_OBSOLETE", null, new ResultOf("ggCreateRevitFramingType"), null, Axis(3)),
			Inputs("ggCreateRevitWall", null, 3.0, false, new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 0, 5), new Point3d(0, 0, 5), new Point3d(0, 0, 0) })).Then(c => Math.Abs(Top(GhHarness.Out(c, 0)).OriginZ - 3) < 1e-9 && Top(GhHarness.Out(c, 0)).ZAxis.Z > 1 - 1e-9),
			Inputs("ggCreateRevitWall_OBSOLETE", null, 3.0, false, Axis(0), 10.0).Then(c => Math.Abs(Vector3d.VectorAngle(Top(GhHarness.Out(c, 0)).ZAxis, Vector3d.ZAxis) - Math.PI / 18) < 1e-9),
			Inputs("ggCreateRevitFloorType_OBSOLETE", "Floor", null, typeof(GH_RvtMaterialLayer), null, false).Then(c => NotExternal(c, "Pset_SlabCommon")),
			Inputs("ggCreateRevitRoofTypeSS", "Roof", null, typeof(GH_RvtMaterialLayer), null, false).Then(c => NotExternal(c, "Pset_SlabCommon")),
			Inputs("ggCreateRevitRoof", new ResultOf("ggCreateRevitRoofType")).Then(c => SlabPropertiesCleared(new ggCreateRevitRoof(), c)),
			Inputs("ggCreateRevitWallTypeSS_OBSOLETE", "Wall", null, typeof(GH_RvtMaterialLayer), null, false).Then(c => NotExternal(c, "Pset_WallCommon")),
			Inputs("ggCreateRevitWallType", "Wall", new ResultOf("ggCreateIFCMaterialLayer"), false).Then(c => GhHarness.Out(c, 0) is IfcWallType type && ((IfcMaterialLayerSet)type.MaterialSelect).MaterialLayers.Single() == Labelled(c.Params.Input, "Material Layers") && NotExternal(c, "Pset_WallCommon")),
			Inputs("ggCreateRevitArchGenericModel", (int)RevitArchGenericModelCategories.Furniture, null, Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitArchGenericModelSS", null, null, Brep.CreateFromBox(UnitBox()), "D", "M").Then(c => GhHarness.Out(c, 0) is IfcTypeProduct type && type.Tag == "M"),
			Inputs("ggCreateRevitArchAdaptiveComponentFamily", null, "Family", null, "D", "M").Then(c => GhHarness.Out(c, 0) is IfcTypeProduct type && type.Tag == "M" && type.Description == "D"),
			Inputs("ggCreateRevitInstance", new ResultOf("ggCreateRevitArchGenericModel")),
			Inputs("ggCreateRevitAdaptiveComponent", new ResultOf("ggCreateRevitArchAdaptiveComponentFamily"), new Point3d(1, 1, 0)),
			Inputs("ggCreateRevitArchDirectShape", null, Brep.CreateFromBox(UnitBox()), null, null, null, null, null, new ResultOf("ggCreateRevitElementAttributes")).Then(c => Grouped(c, "Attributes") && Labelled(c.Params.Input, "Options") == null),
			Inputs("ggCreateRevitStructDirectShape", null, Brep.CreateFromBox(UnitBox()), null, null, null, null, null, new ResultOf("ggCreateRevitElementAttributes")).Then(c => Grouped(c, "Attributes") && Labelled(c.Params.Input, "Options") == null),
			Inputs("ggCreateRevitArchDirectShape_OBSOLETE", null, Brep.CreateFromBox(UnitBox()), null, null, null, null, new ResultOf("ggCreateRevitElementAttributes")).Then(c => Grouped(c, "Element")),
			Inputs("ggCreateRevitStructGenericModel", null, null, Brep.CreateFromBox(UnitBox()), null, "C", "M").Then(c => GhHarness.Out(c, 0) is IfcTypeProduct type && type.Tag == "M" && type.Description == "C"),
			Inputs("ggCreateRevitMass", null, Brep.CreateFromBox(UnitBox()), null, null, "D").Then(c => GhHarness.Out(c, 0) is IfcTypeProduct type && type.Description == "D"),
			Inputs("ggCreateRevitMass_OBSOLETE", null, Brep.CreateFromBox(UnitBox()), null, "D").Then(c => GhHarness.Out(c, 0) is IfcTypeProduct type && type.Description == "D"),
			Inputs("ggDecomposeRevitFraming", new ResultOf("ggCreateRevitFraming")).Then(c => GhHarness.Out(c, 6) is IfcProfileDef),
			Inputs("ggCreateRevitLoft", (object)new object[] { Outline(0), Outline(3) }),
			Inputs("ggCreateRevitCut", new ResultOf("ggCreateRevitExtrusion"), null, new Plane(new Point3d(0, 0, 0.5), Vector3d.ZAxis)),
			Inputs("ggCutElement", new ResultOf("ggCreateRevitWall"), Brep.CreateFromBox(UnitBox())),
			Inputs("ggCreateRevitViewPort", Annotation("Layout.SHEET"), Annotation(ZenviNia.GH.Result.IFCVIEW)),
			Inputs("ggCreateRevitFilledRegion", null, Annotation(ZenviNia.GH.Result.IFCVIEWPORT)),
			Inputs("ggCreateBoundaryNodeConditionSS", "Fixed"),
			Inputs("ggCreateEndRelease", "Pinned"),
			Inputs("ggCreateCurveAnalytic", new ResultOf("ggCreateRevitColumn")),
			// two members whose ends lie 0.05 apart share the connection there within the tolerance given (0.1)
			Inputs("ggCreateCurveAnalytic_OBSOLETE", new ResultOf("ggCreateRevitColumn"), null, null, null, null, null, null, 0.1, new object[] { new LineCurve(Point3d.Origin, new Point3d(5, 0, 0)), new LineCurve(new Point3d(5.05, 0, 0), new Point3d(10, 0, 0)) })
				.Then(c => c.Params.Output[0].VolatileData.AllData(true).Cast<object>().Select(g => ((IfcProduct)Value(g)).Representation.Representations[0].Items[0] as IfcEdge).ToArray() is IfcEdge[] edges && edges.Length == 2 && edges[0].EdgeEnd == edges[1].EdgeStart),
			Inputs("ggSpecificBake", typeof(IfcWall), TempFile("specific.ifc"), true),
			Inputs("ggStreamBake", TempFile("stream.ifc"), true),
			Inputs("ggDuplicateBake", typeof(IfcProject), TempFile("duplicate.ifc"), true),
			Inputs("ggIDS_Applicability", typeof(GH_IDSEntity), null, new GH_IDSPropertyType(new ZenviNia.IDS.Attribute())).Then(c => GhHarness.Out(c, 0) is Applicability a && a.Attributes.Count == 1),
			Inputs("ggIDS_ApplicabilityEntityExpanded", "IfcWall"),
			Inputs("ggIDS_Info", "Walls", null, null, null, null, null, null, "Design").Then(c => GhHarness.Out(c, 0) is IDSInformation i && i.Milestone == (string)Labelled(c.Params.Input, "Milestone")),
			Inputs("ggIDS_IDS", TempFile("walls.ids"), typeof(GH_IDSInfo), (Func<object>)(() => new GH_IDSSpecification(new Specification(new Applicability(typeof(IfcWall)), "Walls")))),
			Inputs("ggCreateBCF_Bitmap", new System.Drawing.Bitmap(4, 4), "snapshot.png", false),
			Cannot("ggCreateBCF_Topic", "a BCF item's display text writes its XML: the topic's Guid format is a hidden string (FormatException)"),
			Cannot("ggCreateBCF_Topic_OBSOLETE", "a BCF item's display text writes its XML: the topic's Guid format is a hidden string (FormatException)"),
			Cannot("ggCreateBCF_Viewpoint", "a BCF item's display text writes its XML: the comment's Guid format is a hidden string (FormatException)"),
			Cannot("ggCreateBCF_Markup", "needs a BCF topic, which can't be made here (its Guid format is a hidden string)"),
			Cannot("ggCreateBCF_Markup_OBSOLETE", "needs a BCF topic, which can't be made here (its Guid format is a hidden string)"),
			Cannot("ggDeconstructBCF_Topic", "needs a BCF topic, which can't be made here (its Guid format is a hidden string)"),
			Cannot("ggDeconstructBCF_Markup", "needs a BCF markup, which can't be made here (its topic's Guid format is a hidden string)"),
			Cannot("ggDeconstructBCF_Comment", "needs a BCF comment, which only the BCF markup/topic deconstructors give (they need a topic: Guid format a hidden string)"),
			Cannot("ggWriteBCFFile", "needs BCF markups (none can be made here), and BCF XML names are hidden strings"),
			Cannot("ggWriteBCFFile_OBSOLETE", "needs BCF markups (none can be made here), and BCF XML names are hidden strings"),
			Cannot("ggReadBCFFile", "each topic read is wrapped in a goo whose display text writes BCF XML: Guid format a hidden string (FormatException)"),
			Cannot("ggExtractId", "a hidden placeholder: its SolveInstance reads the element and, as its first-commit comment says, writes no output"),
			Inputs("ggSetHost", new ResultOf("ggCreateRevitWall"), new ResultOf("ggCreateRevitDoor")),
			Inputs("ggGlobalIdPool", 10),
			Cannot("ggTransformBCFFile", "rewriting a BCF file's viewpoints writes BCF XML, whose element names are hidden strings (Invalid name character)"),
			Inputs("ggCreateRevitRoofType", null, null, false).Then(c => NotExternal(c, "Pset_SlabCommon")),
			Inputs("ggCreateRevitFloor").Then(c => SlabPropertiesCleared(new ggCreateRevitFloor(), c)),
		};
	}
}
