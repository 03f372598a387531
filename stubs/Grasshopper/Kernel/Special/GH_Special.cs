// Stand-in of the Grasshopper host: the panel and the cluster.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
	/// <summary>A text panel: without sources it supplies its text, one item per line.</summary>
	public class GH_Panel : GH_Param<IGH_Goo>
	{
		public GH_Panel() : base(new GH_InstanceDescription("Panel", "Panel", "A panel for custom notes and text values", "Params", "Input"), GH_ParamAccess.list) { }
		public override Guid ComponentGuid { get { return new Guid("59e0b89a-e487-49f8-bab8-b5bab16be14c"); } }
		public string UserText { get; set; } = string.Empty;
		protected override void CollectVolatileData_Custom()
		{
			List<GH_String> lines = new List<GH_String>();
			foreach (string line in UserText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
				lines.Add(new GH_String(line));
			m_data.AppendRange(lines, new Data.GH_Path(0));
		}
	}

	/// <summary>A component holding a document of its own.</summary>
	public class GH_Cluster : GH_Component
	{
		private readonly GH_Document m_document = new GH_Document();
		public GH_Cluster() : base("Cluster", "Cluster", "Contains a cluster of objects", "Params", "Util") { }
		public override Guid ComponentGuid { get { return new Guid("f31d8d7a-7536-4ac8-9c96-fde6ecda4d0a"); } }
		public GH_Document Document(string password) { return m_document; }
		protected override void RegisterInputParams(GH_InputParamManager pManager) { }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
		protected override void SolveInstance(IGH_DataAccess DA) { }
	}
}
