// Stand-in of the Grasshopper host: parameters for geometry.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
	/// <summary>Base of the geometry parameters: persistent, and previewable (nothing is drawn).</summary>
	public abstract class GH_PersistentGeometryParam<T> : GH_PersistentParam<T>, IGH_PreviewObject where T : class, IGH_Goo
	{
		protected GH_PersistentGeometryParam(IGH_InstanceDescription tag) : base(tag) { }
		public bool Hidden { get; set; }
		/// <summary>
		/// The prompt returns cancel at once and lets the user enter nothing, so the Set one and
		/// Set multiple menu items leave the parameter unchanged. In Grasshopper these prompts let
		/// the user pick geometry in the Rhino viewports.
		/// </summary>
		protected override GH_GetterResult Prompt_Singular(ref T value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<T> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Geometry : GH_PersistentGeometryParam<IGH_GeometricGoo>
	{
		public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("ac2bc2cb-70fb-4dd5-9c78-7e1ea97fe278"); } }
	}
	public class Param_Point : GH_PersistentGeometryParam<GH_Point>
	{
		public Param_Point() : base(new GH_InstanceDescription("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("fbac3e32-f100-4292-8692-77240a42fd1a"); } }
	}
	public class Param_Vector : GH_PersistentGeometryParam<GH_Vector>
	{
		public Param_Vector() : base(new GH_InstanceDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("16ef3e75-e315-4899-b531-d3166b42dac9"); } }
	}
	public class Param_Plane : GH_PersistentGeometryParam<GH_Plane>
	{
		public Param_Plane() : base(new GH_InstanceDescription("Plane", "Pln", "Contains a collection of three-dimensional axis-systems", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("4f8984c4-7c7a-4d69-b0a2-183cbb330d20"); } }
	}
	public class Param_Line : GH_PersistentGeometryParam<GH_Line>
	{
		public Param_Line() : base(new GH_InstanceDescription("Line", "Ln", "Contains a collection of line segments", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("8529dbdf-9b6f-42e9-8e1f-c7a2bde56a70"); } }
	}
	public class Param_Curve : GH_PersistentGeometryParam<GH_Curve>
	{
		public Param_Curve() : base(new GH_InstanceDescription("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("d5967b9f-e8ee-436b-a8ad-29fdcecf32d5"); } }
	}
	public class Param_Brep : GH_PersistentGeometryParam<GH_Brep>
	{
		public Param_Brep() : base(new GH_InstanceDescription("Brep", "Brep", "Contains a collection of Breps (Boundary REPresentations)", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("919e146f-30ae-4aae-be34-4d72f555e7da"); } }
	}
	public class Param_Mesh : GH_PersistentGeometryParam<GH_Mesh>
	{
		public Param_Mesh() : base(new GH_InstanceDescription("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("1e936df3-0eea-4246-8549-514cb8862b7a"); } }
	}
	public class Param_Box : GH_PersistentGeometryParam<GH_Box>
	{
		public Param_Box() : base(new GH_InstanceDescription("Box", "Box", "Contains a collection of boxes", "Params", "Geometry")) { }
		public override Guid ComponentGuid { get { return new Guid("c9482db6-bea9-448d-98ff-fed6d69a8efc"); } }
	}
	public class Param_Interval : GH_PersistentGeometryParam<GH_Interval>
	{
		public Param_Interval() : base(new GH_InstanceDescription("Domain", "Dom", "Contains a collection of one-dimensional domains", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("15b7afe5-d0d0-43e1-b894-34fcfe3be384"); } }
	}
	public class Param_Transform : GH_PersistentGeometryParam<GH_Transform>
	{
		public Param_Transform() : base(new GH_InstanceDescription("Transform", "X", "Contains a collection of transformations", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("28f40e48-e739-4211-91bd-f4aefa5965f8"); } }
	}
}
