/*
 * Draws and handles a two-part canvas body for a GH_GGBake component: a grey capsule with the
 * nickname and an input grip, and a white switch capsule to its right that shows the ggGuid image.
 * Layout sizes the whole body, PrepareForRender splits it into the two capsules and caches them,
 * and ExpireLayout drops both so they are rebuilt together. A left double-click runs the owner's
 * BakeToFile, then expires the layout and the solution.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;

namespace ZenviNia.GH
{
    public class GH_GGBakeSwitchAttributes : GH_Attributes<GH_GGBake>
    {
        /// <summary>
        /// Cached capsules, where null means PrepareForRender must rebuild them. ExpireLayout
        /// always nulls both at once, so they are rebuilt in the same pass.
        /// </summary>
        protected GH_Capsule mNameCapsule;
        protected GH_Capsule mSwitchCapsule;
        /// <summary>
        /// Width in pixels reserved for the switch capsule. Layout adds it to the body, and
        /// PrepareForRender takes it off again for the name capsule.
        /// </summary>
        private const int SwitchWidth = 40;

        public override bool HasInputGrip
        {
            get
            {
                return true;
            }
        }
        public override bool TooltipEnabled
        {
            get
            {
                return false;
            }
        }
        public GH_GGBakeSwitchAttributes(GH_GGBake owner)
         : base(owner)
        {
            PerformLayout();
        }
        public override void ExpireLayout()
        {
            base.ExpireLayout();
            if (mNameCapsule != null)
            {
                mNameCapsule.Dispose();
                mNameCapsule = null;
            }
            if (mSwitchCapsule != null)
            {
                mSwitchCapsule.Dispose();
                mSwitchCapsule = null;
            }
        }
        /// <summary>
        /// The width is the measured nickname plus 10 pixels of padding, at least 20, plus the
        /// switch width. For example, a 50-pixel name gives max(20, 60) + 40 = 100.
        /// </summary>
        protected override void Layout()
        {
            Size size = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.Standard);
            Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(20f, (float)(size.Width + 10f)) + SwitchWidth, 20f);
        }
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only the left button acts. After baking, the layout is expired so the capsules are
            // rebuilt and the owner's solution is recomputed. Other buttons return Ignore.
            if (e.Button == MouseButtons.Left)
            {
                Owner.BakeToFile();
                ExpireLayout();
                Owner.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }

        protected override void PrepareForRender(GH_Canvas iCanvas)
        {
            if (mNameCapsule == null)
            {
                // Bounds is narrowed to the name part so the switch box below can start at its
                // right edge. With a Layout width of 100, the name capsule is 60 wide and 26 high,
                // replacing Layout's height of 20.
                RectangleF box = Bounds;
                float num = box.Width - SwitchWidth;

                box.Width = num;
                box.Height = 26;
                Bounds = box;
                mNameCapsule = GH_Capsule.CreateTextCapsule(box, box, GH_Palette.Grey, Owner.NickName);
                mNameCapsule.AddInputGrip(InputGrip.Y);
            }

            if (mSwitchCapsule == null)
            {
                RectangleF switchBox = Bounds;
                switchBox.X = switchBox.Right;
                switchBox.Width = SwitchWidth;
                switchBox.Height = 26;

                mSwitchCapsule = GH_Capsule.CreateCapsule(switchBox, GH_Palette.White);

                // Bounds is widened back to the full body. In the 100-wide example it ends up 100
                // wide and 26 high, with the switch starting at X + 60.
                switchBox = Bounds;
                switchBox.Width = switchBox.Width + SwitchWidth;
                Bounds = switchBox;
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Objects)
            {
                RectangleF clip = Bounds;
                // Skips drawing when the body, grown by a 10-pixel margin, is outside the
                // viewport.
                if (!canvas.Viewport.IsVisible(ref clip, 10f)) return;

                mNameCapsule.Render(canvas.Graphics, Selected, Owner.Locked, true);
                mSwitchCapsule.Render(canvas.Graphics, Selected, Owner.Locked, false);

                // Below 40 percent zoom the image is skipped. The 24-pixel image is centred
                // horizontally in the switch: in a 40-wide switch it starts (40 - 24) / 2 = 8
                // pixels in, and 1 pixel below the switch's top.
                if (canvas.Viewport.Zoom > 0.4)
                {
                    Rectangle img_box = new Rectangle();
                    img_box.Width = 24;
                    img_box.Height = 24;

                    img_box.X = mSwitchCapsule.Box.X + (mSwitchCapsule.Box.Width - 24) / 2;
                    img_box.Y = mSwitchCapsule.Box.Y + 1;
                    canvas.Graphics.DrawImage(ZenviNia.Properties.Resources.ggGuid, img_box);
                }
            }
        }
    }
}
