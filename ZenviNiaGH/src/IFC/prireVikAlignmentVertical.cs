/*
 * Grasshopper components that each take one wrapped IFC alignment object from input 0 and unpack
 * its attributes onto their outputs. They cover the vertical alignment and its segments, plus the
 * older 2D horizontal and vertical alignments, their segments and the transition curve segment.
 * Every SolveInstance follows the same steps: call the base, read the item, store its Database in
 * mModel, cast the wrapped value, then set the outputs. Some components convert lengths with
 * mModel.ScaleSI * GGRhino.mScaleToCAD and others pass raw values. All seven set Hidden in their
 * constructors, and the _OBSOLETE ones also use hidden exposure.
 */
using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Unpacks a vertical alignment into a list of wrapped vertical segments and, when one exists,
	/// its first representation item.
	/// </summary>
	public class prireVikAlignmentVertical : prireVikImportComponent
	{
		/// <summary>
		/// Hidden = true switches off this component's viewport preview by default.
		/// </summary>
		public prireVikAlignmentVertical() : base(ao.bla + awn.uzl(218762), awn.uzl(218813), awn.uzl(217410), ao.bkx, ao.blc + awn.uzl(217445))
		{
			Hidden = true;
		}
		/// <summary>
		/// Senary exposure places the component in the sixth section of its toolbar panel.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.senary;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// The single item input receives a GH_IFCAlignmentVertical; SolveInstance reads it
			// with GetData at index 0.
			pManager.AddGeometryParameter(awn.uzl(217448), awn.uzl(217349), awn.uzl(217347), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// Output 0 is a list holding one goo per vertical segment, and output 1 is the
			// representation item; the indices must match the SetData calls below.
			pManager.AddGeometryParameter(awn.uzl(217520), awn.uzl(217529), awn.uzl(217159), GH_ParamAccess.list);
			pManager.AddGenericParameter(awn.uzl(217201), awn.uzl(217088), awn.uzl(217102), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// The base logic runs before any output is set.
			base.SolveInstance(DA);
			// The loop body runs only once; break works as an early exit, so a null value leaves
			// every output empty.
			while (true)
			{
				GH_IFCAlignmentVertical goo = null;
				if (DA.GetData<GH_IFCAlignmentVertical>(0, ref goo))
				{
					// The model database is kept in the inherited mModel field before the value is
					// used.
					mModel = goo.Value.Database;
					IfcAlignmentVertical alignment = (IfcAlignmentVertical)goo.Value;
					if (alignment == null)
					{
						break;
					}
					// Select wraps each segment lazily as SetDataList enumerates it; an alignment
					// with no segments produces an empty list.
					DA.SetDataList(0, alignment.VerticalSegments.Select((IfcAlignmentVerticalSegment segment) => new GH_IFCAlignmentVerticalSegment(segment)));
					if (alignment.Representation != null)
					{
						// Only the first item of the first representation is used; First()
						// requires at least one representation holding at least one item.
						IfcRepresentationItem item = alignment.Representation.Representations.First().Items.First();
						if (item != null)
						{
							// makeGoo picks the wrapper that fits the item's runtime type.
							DA.SetData(1, GH_IFCRepresentationItem.makeGoo(item));
						}
					}
				}
				break;
			}
		}
		/// <summary>
		/// The GUID identifies the component in saved definitions, so changing it stops existing
		/// files from finding it.
		/// </summary>
		public override Guid ComponentGuid => new Guid(awn.uzl(213640));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Spreads one vertical segment's tags, distances, height, gradients, radius and type over nine
	/// separate outputs.
	/// </summary>
	public class prireVikAlignmentVerticalSegment : prireVikImportComponent
	{
		public prireVikAlignmentVerticalSegment() : base(ao.bla + awn.uzl(212331), awn.uzl(212258), awn.uzl(212272), ao.bkx, ao.blc + awn.uzl(212442))
		{
			Hidden = true;
		}
		public override GH_Exposure Exposure => GH_Exposure.senary;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(212449), awn.uzl(211637), awn.uzl(211635), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// Output order is 0 start tag, 1 end tag, 2 start distance, 3 horizontal length, 4
			// start height, 5 start gradient, 6 end gradient, 7 radius, 8 type; SolveInstance
			// writes to these indices.
			pManager.AddTextParameter(awn.uzl(210303), awn.uzl(210180), awn.uzl(210178), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(209942), awn.uzl(209957), awn.uzl(210072), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(206429), awn.uzl(210180), awn.uzl(206444), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(206384), awn.uzl(206529), awn.uzl(206543), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(206482), awn.uzl(206507), awn.uzl(206505), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(205063), awn.uzl(210180), awn.uzl(205095), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(200165), awn.uzl(209957), awn.uzl(200169), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(200125), awn.uzl(199682), awn.uzl(200125), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(199893), awn.uzl(199908), awn.uzl(199906), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCAlignmentVerticalSegment goo = null;
				if (DA.GetData<GH_IFCAlignmentVerticalSegment>(0, ref goo))
				{
					mModel = goo.Value.Database;
					IfcAlignmentVerticalSegment segment = (IfcAlignmentVerticalSegment)goo.Value;
					if (segment == null)
					{
						break;
					}
					DA.SetData(0, segment.StartTag);
					DA.SetData(1, segment.EndTag);
					// The distances, height and gradients are passed through as stored, with no
					// unit scaling.
					DA.SetData(2, segment.StartDistAlong);
					DA.SetData(3, segment.HorizontalLength);
					DA.SetData(4, segment.StartHeight);
					DA.SetData(5, segment.StartGradient);
					DA.SetData(6, segment.EndGradient);
					// A radius within 1e-5 of zero, as on a constant-gradient segment, leaves
					// output 7 empty. A radius of -2000 passes the test and is output unchanged
					// with its sign.
					double tolerance = 1E-05;
					if (Math.Abs(segment.RadiusOfCurvature) > tolerance)
					{
						DA.SetData(7, segment.RadiusOfCurvature);
					}
					// The predefined type enum is output as its name text.
					DA.SetData(8, segment.PredefinedType.ToString());
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(200412));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Legacy component that outputs the start distance of a 2D horizontal alignment, its wrapped
	/// segments, and an end distance found by adding up the segment lengths.
	/// </summary>
	public class prireVikAlignment2DHorizontal_OBSOLETE : prireVikImportComponent
	{
		public prireVikAlignment2DHorizontal_OBSOLETE() : base(ao.bla + awn.uzl(198926), awn.uzl(199110), awn.uzl(199119), ao.bkx, ao.blc + awn.uzl(199146))
		{
			Hidden = true;
		}
		/// <summary>
		/// Hidden exposure keeps the component off the toolbar while saved definitions that contain
		/// it still load by GUID.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(199153), awn.uzl(199071), awn.uzl(199069), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddNumberParameter(awn.uzl(199093), awn.uzl(198724), awn.uzl(197030), GH_ParamAccess.item);
			pManager.AddGeometryParameter(awn.uzl(196635), awn.uzl(198724), awn.uzl(196761), GH_ParamAccess.list);
			pManager.AddNumberParameter(awn.uzl(197396), awn.uzl(258464), awn.uzl(258476), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCAlignment2DHorizontal goo = null;
				if (DA.GetData<GH_IFCAlignment2DHorizontal>(0, ref goo))
				{
					mModel = goo.Value.Database;
					IfcAlignment2DHorizontal horizontal = (IfcAlignment2DHorizontal)goo.Value;
					if (horizontal == null)
					{
						break;
					}
					// The start distance is output raw, then reused as the starting value of the
					// running total.
					DA.SetData(0, horizontal.StartDistAlong);
					double startDistAlong = horizontal.StartDistAlong;
					List<GH_IFCRepresentationItem> list = new List<GH_IFCRepresentationItem>();
					// Each pass wraps the segment and adds its curve length. For example, a start
					// of 100 with segments of 50 and 30 gives an end of 180.
					foreach (IfcAlignment2DHorizontalSegment segment in horizontal.Segments)
					{
						list.Add(new GH_IFCAlignment2DHorizontalSegment(segment));
						startDistAlong += segment.CurveGeometry.SegmentLength;
					}
					DA.SetDataList(1, list);
					// The end distance uses the raw lengths without unit scaling. With no segments
					// it equals the start distance.
					DA.SetData(2, startDistAlong);
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(258169));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Legacy component that unpacks one 2D horizontal segment: continuity flag, tags, curve
	/// geometry and length.
	/// </summary>
	public class prireVikAlignment2DHorizontalSegment_OBSOLETE : prireVikImportComponent
	{
		public prireVikAlignment2DHorizontalSegment_OBSOLETE() : base(ao.bla + awn.uzl(258251), awn.uzl(255113), awn.uzl(255815), ao.bkx, ao.blc + awn.uzl(255853))
		{
			Hidden = true;
		}
		public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(255773), awn.uzl(255547), awn.uzl(255621), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBooleanParameter(awn.uzl(255652), awn.uzl(255665), awn.uzl(255679), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(254357), awn.uzl(254362), awn.uzl(254369), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(254928), awn.uzl(254641), awn.uzl(254655), GH_ParamAccess.item);
			pManager.AddGeometryParameter(awn.uzl(253303), awn.uzl(253190), awn.uzl(253188), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(253405), awn.uzl(253423), awn.uzl(253421), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCAlignment2DHorizontalSegment goo = null;
				if (DA.GetData<GH_IFCAlignment2DHorizontalSegment>(0, ref goo))
				{
					mModel = goo.Value.Database;
					IfcAlignment2DHorizontalSegment segment = (IfcAlignment2DHorizontalSegment)goo.Value;
					if (segment == null)
					{
						break;
					}
					DA.SetData(0, segment.TangentialContinuity);
					DA.SetData(1, segment.StartTag);
					DA.SetData(2, segment.EndTag);
					// The curve geometry is wrapped by makeGoo according to its concrete segment
					// type.
					DA.SetData(3, GH_IFCCurveSegment2D.makeGoo(segment.CurveGeometry));
					// The length is converted with the model's SI scale and then the CAD scale.
					// For example, 50000 × 0.001 × 1 gives 50. This needs mModel, which is set a
					// few lines above.
					DA.SetData(4, segment.CurveGeometry.SegmentLength * mModel.ScaleSI * GGRhino.mScaleToCAD);
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(253312));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Legacy component that unpacks a 2D transition curve segment into its start point, direction,
	/// length, radii, orientation flags and curve type.
	/// </summary>
	public class prireVikTransitionCurveSegment2D_OBSOLETE : prireVikImportComponent
	{
		public prireVikTransitionCurveSegment2D_OBSOLETE() : base(ao.bla + awn.uzl(253355), awn.uzl(253013), awn.uzl(253355), ao.bkx, ao.blc + awn.uzl(253018))
		{
			Hidden = true;
		}
		public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(253025), awn.uzl(252933), awn.uzl(253025), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPointParameter(awn.uzl(252931), awn.uzl(252950), awn.uzl(252948), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(253152), awn.uzl(253171), awn.uzl(253169), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(253584), awn.uzl(253622), awn.uzl(253620), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(252235), awn.uzl(252198), awn.uzl(252196), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(252018), awn.uzl(252024), awn.uzl(251910), GH_ParamAccess.item);
			pManager.AddBooleanParameter(awn.uzl(252745), awn.uzl(252774), awn.uzl(252772), GH_ParamAccess.item);
			pManager.AddBooleanParameter(awn.uzl(252479), awn.uzl(252024), awn.uzl(252622), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(286738), awn.uzl(286777), awn.uzl(286919), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCTransitionCurveSegment2D goo = null;
				if (DA.GetData<GH_IFCTransitionCurveSegment2D>(0, ref goo))
				{
					mModel = goo.Value.Database;
					// One scale factor, computed once, is applied to the point and to every length
					// or radius below.
					double scale = mModel.ScaleSI * GGRhino.mScaleToCAD;
					IfcTransitionCurveSegment2D segment = (IfcTransitionCurveSegment2D)goo.Value;
					if (segment == null)
					{
						break;
					}
					DA.SetData(0, segment.StartPoint.Location * scale);
					// The start direction uses the model's angle scale rather than the length
					// scale.
					DA.SetData(1, segment.StartDirection * mModel.ScaleAngle());
					DA.SetData(2, segment.SegmentLength * scale);
					DA.SetData(3, segment.StartRadius * scale);
					DA.SetData(4, segment.EndRadius * scale);
					// The two CCW flags are passed through as booleans with no scaling.
					DA.SetData(5, segment.IsStartRadiusCCW);
					DA.SetData(6, segment.IsEndRadiusCCW);
					// The transition curve type enum is output as its name text.
					DA.SetData(7, segment.TransitionCurveType.ToString());
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(286855));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Legacy component that outputs the start distance of a 2D vertical alignment, its wrapped
	/// segments, and the distance where the last segment ends.
	/// </summary>
	public class prireVikAlignment2DVertical_OBSOLETE : prireVikImportComponent
	{
		public prireVikAlignment2DVertical_OBSOLETE() : base(ao.bla + awn.uzl(287561), awn.uzl(287488), awn.uzl(287497), ao.bkx, ao.blc + awn.uzl(287542))
		{
			Hidden = true;
		}
		public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(287549), awn.uzl(287700), awn.uzl(287656), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddNumberParameter(awn.uzl(287298), awn.uzl(287338), awn.uzl(287336), GH_ParamAccess.item);
			pManager.AddGeometryParameter(awn.uzl(287449), awn.uzl(287338), awn.uzl(287470), GH_ParamAccess.list);
			pManager.AddNumberParameter(awn.uzl(286037), awn.uzl(286054), awn.uzl(286052), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCAlignment2DVertical goo = null;
				if (DA.GetData<GH_IFCAlignment2DVertical>(0, ref goo))
				{
					mModel = goo.Value.Database;
					IfcAlignment2DVertical vertical = (IfcAlignment2DVertical)goo.Value;
					if (vertical == null)
					{
						break;
					}
					// The start distance comes from the first segment; with no segments, output 0
					// stays empty.
					IfcAlignment2DVerticalSegment first = vertical.Segments.FirstOrDefault();
					if (first != null)
					{
						DA.SetData(0, first.StartDistAlong);
					}
					List<GH_IFCRepresentationItem> list = new List<GH_IFCRepresentationItem>();
					// The segments are wrapped in the order the collection gives them.
					foreach (IfcAlignment2DVerticalSegment segment in vertical.Segments)
					{
						list.Add(new GH_IFCAlignment2DVerticalSegment(segment));
					}
					DA.SetDataList(1, list);
					// The end is the last segment's start plus its horizontal length. For example,
					// 120 + 80 gives 200. With no segments, output 2 stays empty.
					IfcAlignment2DVerticalSegment last = vertical.Segments.LastOrDefault();
					if (last != null)
					{
						DA.SetData(2, last.StartDistAlong + last.HorizontalLength);
					}
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(285996));
		protected override Bitmap Icon => Resources.veo;
	}
	/// <summary>
	/// Legacy component that unpacks one 2D vertical segment into its continuity flag, tags, start
	/// distance, horizontal length, start height and start gradient.
	/// </summary>
	public class prireVikAlignment2DVerticalSegment_OBSOLETE : prireVikImportComponent
	{
		public prireVikAlignment2DVerticalSegment_OBSOLETE() : base(ao.bla + awn.uzl(286187), awn.uzl(285766), awn.uzl(285772), ao.bkx, ao.blc + awn.uzl(285812))
		{
			Hidden = true;
		}
		public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(awn.uzl(285819), awn.uzl(285725), awn.uzl(285723), GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBooleanParameter(awn.uzl(285756), awn.uzl(285897), awn.uzl(285911), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(286509), awn.uzl(286514), awn.uzl(286512), GH_ParamAccess.item);
			pManager.AddTextParameter(awn.uzl(286710), awn.uzl(286705), awn.uzl(286719), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(286647), awn.uzl(286514), awn.uzl(283030), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(282677), awn.uzl(282818), awn.uzl(282816), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(282775), awn.uzl(282779), awn.uzl(282777), GH_ParamAccess.item);
			pManager.AddNumberParameter(awn.uzl(283511), awn.uzl(283513), awn.uzl(283399), GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			while (true)
			{
				GH_IFCAlignment2DVerticalSegment goo = null;
				if (DA.GetData<GH_IFCAlignment2DVerticalSegment>(0, ref goo))
				{
					mModel = goo.Value.Database;
					IfcAlignment2DVerticalSegment segment = (IfcAlignment2DVerticalSegment)goo.Value;
					if (segment == null)
					{
						break;
					}
					// These values are output as stored, with no unit scaling, across outputs 0 to
					// 6 in registration order.
					DA.SetData(0, segment.TangentialContinuity);
					DA.SetData(1, segment.StartTag);
					DA.SetData(2, segment.EndTag);
					DA.SetData(3, segment.StartDistAlong);
					DA.SetData(4, segment.HorizontalLength);
					DA.SetData(5, segment.StartHeight);
					DA.SetData(6, segment.StartGradient);
				}
				break;
			}
		}
		public override Guid ComponentGuid => new Guid(awn.uzl(283549));
		/// <summary>
		/// The same icon resource is shared by all seven components.
		/// </summary>
		protected override Bitmap Icon => Resources.veo;
	}
}
