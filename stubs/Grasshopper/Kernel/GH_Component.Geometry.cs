// Stand-in of the Grasshopper host: the parts of components and parameter managers that use Rhino types (preview, bake, geometry parameters).
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public interface IGH_BakeAwareObject
	{
		bool IsBakeCapable { get; }
		void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids);
		void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids);
	}

	public interface IGH_BakeAwareData
	{
		bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid);
	}

	public interface IGH_PreviewData
	{
		BoundingBox ClippingBox { get; }
		void DrawViewportWires(GH_PreviewWireArgs args);
		void DrawViewportMeshes(GH_PreviewMeshArgs args);
	}

	public class GH_PreviewWireArgs
	{
		public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color) { Pipeline = pipeline; Color = color; }
		public DisplayPipeline Pipeline { get; }
		public Color Color { get; }
	}

	public class GH_PreviewMeshArgs
	{
		public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material, MeshingParameters meshingParameters) { Pipeline = pipeline; Material = material; MeshingParameters = meshingParameters; }
		public DisplayPipeline Pipeline { get; }
		public DisplayMaterial Material { get; }
		public MeshingParameters MeshingParameters { get; }
	}

	public abstract partial class GH_Component : IGH_BakeAwareObject
	{
		public static double DocumentTolerance()
		{
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			return doc == null ? 0.001 : doc.ModelAbsoluteTolerance;
		}

		/// <summary>
		/// Always true in this stub, whatever the outputs hold; Grasshopper's component reports
		/// bake capability only when an output parameter can bake.
		/// </summary>
		public virtual bool IsBakeCapable { get { return true; } }
		public virtual void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) { BakeGeometry(doc, doc.CreateDefaultAttributes(), obj_ids); }
		/// <summary>Bakes each output item that knows how to bake itself.</summary>
		public virtual void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
		{
			foreach (IGH_Param param in Params.Output)
				foreach (object item in param.VolatileData.AllData(true))
				{
					Guid id;
					if (item is IGH_BakeAwareData bakeable && bakeable.BakeGeometry(doc, att, out id))
						obj_ids.Add(id);
				}
		}

		public abstract partial class GH_ParamManager
		{
			public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Geometry(), name, nickname, description, access); }
			public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Point(), name, nickname, description, access); }
			public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) { return AddPersistent(new Param_Point(), name, nickname, description, access, @default); }
			public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Vector(), name, nickname, description, access); }
			public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) { return AddPersistent(new Param_Vector(), name, nickname, description, access, @default); }
			public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Plane(), name, nickname, description, access); }
			public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) { return AddPersistent(new Param_Plane(), name, nickname, description, access, @default); }
			public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Line(), name, nickname, description, access); }
			public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Curve(), name, nickname, description, access); }
			public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Brep(), name, nickname, description, access); }
			public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Mesh(), name, nickname, description, access); }
			public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Box(), name, nickname, description, access); }
			public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Interval(), name, nickname, description, access); }
			public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Transform(), name, nickname, description, access); }
			public void Register_TransformParam(string name, string nickname, string description, GH_ParamAccess access) { AddTransformParameter(name, nickname, description, access); }
		}
	}
}
