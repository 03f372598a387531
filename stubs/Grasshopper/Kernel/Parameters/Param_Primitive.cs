// Stand-in of the Grasshopper host: parameters for plain values.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
	public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
	{
		public Param_GenericObject() : base(new GH_InstanceDescription("Data", "D", "Contains a collection of generic data", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0"); } }
		/// <summary>
		/// Each Prompt_ override in this file returns cancel without asking for anything. In
		/// Grasshopper, the Set one and Set multiple menu items call these prompts so the user can
		/// enter values.
		/// </summary>
		protected override GH_GetterResult Prompt_Singular(ref IGH_Goo value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<IGH_Goo> values) { return GH_GetterResult.cancel; }
	}

	public class Param_String : GH_PersistentParam<GH_String>
	{
		public Param_String() : base(new GH_InstanceDescription("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("3ede854e-c753-40eb-84cb-b48008f14fd4"); } }
		protected override GH_GetterResult Prompt_Singular(ref GH_String value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_String> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Number : GH_PersistentParam<GH_Number>
	{
		public Param_Number() : base(new GH_InstanceDescription("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("3e8ca6be-fda8-4aaf-b5c0-3c54c8bb7312"); } }
		/// <summary>The parameter holds angles.</summary>
		public bool AngleParameter { get; set; }
		/// <summary>Angles are given in degrees (else radians).</summary>
		public bool UseDegrees { get; set; }
		protected override GH_GetterResult Prompt_Singular(ref GH_Number value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Number> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Integer : GH_PersistentParam<GH_Integer>
	{
		private readonly SortedDictionary<int, string> m_namedValues = new SortedDictionary<int, string>();
		public Param_Integer() : base(new GH_InstanceDescription("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("2e3ab970-8545-46bb-836c-1c11e5610bce"); } }
		/// <summary>
		/// The names are only stored, and nothing in this stub reads them. Grasshopper lists named
		/// values in the parameter's menu so one can be picked.
		/// </summary>
		public void AddNamedValue(string name, int value) { m_namedValues[value] = name; }
		protected override GH_GetterResult Prompt_Singular(ref GH_Integer value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Integer> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Boolean : GH_PersistentParam<GH_Boolean>
	{
		public Param_Boolean() : base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("cb95db89-6165-43b6-9c41-5702bc5bf137"); } }
		protected override GH_GetterResult Prompt_Singular(ref GH_Boolean value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Boolean> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Colour : GH_PersistentParam<GH_Colour>
	{
		public Param_Colour() : base(new GH_InstanceDescription("Colour", "Col", "Contains a collection of RGB colours", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("203a91c3-287a-43b6-a9c5-ebb96240a650"); } }
		protected override GH_GetterResult Prompt_Singular(ref GH_Colour value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Colour> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Time : GH_PersistentParam<GH_Time>
	{
		public Param_Time() : base(new GH_InstanceDescription("Time", "Time", "Contains a collection of date and time instances", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("81dfff08-0c83-4f1b-a358-14791d642d9e"); } }
		protected override GH_GetterResult Prompt_Singular(ref GH_Time value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Time> values) { return GH_GetterResult.cancel; }
	}

	public class Param_Guid : GH_PersistentParam<GH_Guid>
	{
		public Param_Guid() : base(new GH_InstanceDescription("Guid", "ID", "Contains a collection of Guids", "Params", "Primitive")) { }
		public override Guid ComponentGuid { get { return new Guid("faf6e3bb-4c84-4cbf-bd88-6d6a0db5667a"); } }
		protected override GH_GetterResult Prompt_Singular(ref GH_Guid value) { return GH_GetterResult.cancel; }
		protected override GH_GetterResult Prompt_Plural(ref List<GH_Guid> values) { return GH_GetterResult.cancel; }
	}
}
