// Stand-in of the Grasshopper host: object attributes (canvas layout and drawing do nothing).
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
	public enum GH_PickBox { Window, Crossing }

	public interface IGH_Attributes
	{
		bool Selected { get; set; }
		PointF Pivot { get; set; }
		RectangleF Bounds { get; set; }
	}

	public abstract class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
	{
		private T m_owner;
		private bool m_selected;
		private PointF m_pivot;
		private RectangleF m_bounds;

		protected GH_Attributes(T owner) { m_owner = owner; }

		public T Owner { get { return m_owner; } }
		public virtual bool Selected { get { return m_selected; } set { m_selected = value; } }
		public virtual PointF Pivot { get { return m_pivot; } set { m_pivot = value; } }
		public virtual RectangleF Bounds { get { return m_bounds; } set { m_bounds = value; } }
		public virtual PointF InputGrip { get { return new PointF(m_bounds.Left, m_bounds.Y + m_bounds.Height / 2); } }
		public virtual PointF OutputGrip { get { return new PointF(m_bounds.Right, m_bounds.Y + m_bounds.Height / 2); } }
		public virtual bool AllowMessageBalloon { get { return true; } }
		public virtual bool HasInputGrip { get { return true; } }
		public virtual bool HasOutputGrip { get { return true; } }
		public virtual bool TooltipEnabled { get { return true; } }

		public virtual void ExpireLayout() { }
		public void PerformLayout() { Layout(); }
		protected virtual void Layout() { }
		protected virtual void PrepareForRender(GH_Canvas canvas) { }
		protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }
		public virtual bool IsPickRegion(PointF point) { return false; }
		public virtual bool IsPickRegion(RectangleF box, GH_PickBox method) { return false; }
		public virtual bool IsTooltipRegion(PointF point) { return false; }
		public virtual bool IsMenuRegion(PointF point) { return false; }
		public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) { return GH_ObjectResponse.Ignore; }
		public virtual GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, System.Windows.Forms.KeyEventArgs e) { return GH_ObjectResponse.Ignore; }
	}
}

namespace Grasshopper.Kernel.Attributes
{
	public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
	{
		public GH_ComponentAttributes(IGH_Component owner) : base(owner) { }
	}

	public class GH_FloatingParamAttributes : GH_Attributes<IGH_Param>
	{
		public GH_FloatingParamAttributes(IGH_Param owner) : base(owner) { }
	}

	public class GH_LinkedParamAttributes : GH_Attributes<IGH_Param>
	{
		/// <summary>
		/// The parent argument is ignored here; Grasshopper's linked parameter attributes keep it
		/// as their Parent.
		/// </summary>
		public GH_LinkedParamAttributes(IGH_Param owner, IGH_Attributes parent) : base(owner) { }
	}
}
