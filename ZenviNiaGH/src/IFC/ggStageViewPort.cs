/*
 * Per-viewport stage settings for showing an ordered sequence of task layer groups. StageViewPort
 * holds one StageDisplay for each stage (completed, prior, active, next and future).
 * setupMessageDisplay applies these stages to a list of A3_DetView entries for one detail
 * viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino;
using ZenviNia.Ifc;
using Rhino.ApplicationSettings;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class StageDisplay
    {
        /// <summary>
        /// Count is the number of entries a stage covers for Prior and Next. The default of -1,
        /// like 0, covers none, and ToString shows Count only when it is positive.
        /// </summary>
        public int Count = -1;
        public DisplayModeDescription DisplayMode;
        public bool Visibility = true;
        public System.Drawing.Color Color = System.Drawing.Color.Empty;
        public override string ToString()
        {
            return (Count > 0 ? "# items= " + Count.ToString() : "") +
                "; Visibile = " + Visibility.ToString() +
                (DisplayMode == null ? "" : "; DisplayMode = " + DisplayMode.EnglishName) +
                (Color != System.Drawing.Color.Empty ? "; Color = " + Color.ToString() : "");
        }
        internal void setStatus(A3_DetView l, bool active, Guid guid)
        {
            if (l == null)
                return;
            // Visibility switches the main layers, while active switches the secondary layers, so
            // secondary layers are shown only for the active stage.
            l.setLayerVisibilityOverride(Visibility, active, Color, DisplayMode, guid);
        }
    }
    public class StageViewPort
    {
        public string ViewPortName = "";
        public StageDisplay Completed = new StageDisplay() { Color = System.Drawing.Color.Gray };
        public StageDisplay Prior;
        public StageDisplay Active = new StageDisplay() { Color = System.Drawing.Color.Green };
        public StageDisplay Next = new StageDisplay() { Visibility = false };
        public StageDisplay Future = new StageDisplay() { Visibility = false };
        public StageViewPort(string name)
        {
            ViewPortName = name;
        }
        public override string ToString()
        {
            return ViewPortName;
        }

        internal void setupMessageDisplay(DetailViewObject o, List<A3_DetView> layers, int sel)
        {
            int i = 0;
            // Example: sel 5 with Prior.Count 2 gives end 3, so entries 0 to 2 get Completed, 3
            // and 4 get Prior, and 5 gets Active. With no Prior, every entry before sel gets
            // Completed.
            int end = sel - (Prior == null || Prior.Count < 1 ? 0 : Prior.Count);
            if (Completed != null)
            {
                while (i < end)
                    Completed.setStatus(layers[i++], false, o.Viewport.Id);
            }
            else
                i = Math.Max(end, 0);
            if (Prior != null)
            {
                while (i < sel)
                    Prior.setStatus(layers[i++], false, o.Viewport.Id);
            }
            int j = sel + 1;
            if (Next != null)
            {
                // Example: 10 entries, sel 5 and Next.Count 2 give endsel 7, so entries 6 and 7
                // get Next and 8 and 9 get Future. The default Count of -1 gives endsel 4, so no
                // entry gets Next.
                int endsel = Math.Min(sel + Next.Count, layers.Count - 1);
                while (j <= endsel)
                    Next.setStatus(layers[j++], false, o.Viewport.Id);
            }
            if (Future == null)
            {
                while (j < layers.Count)
                    layers[j++].setNothingVisible(o.Viewport.Id);
            }
            else
            {
                while (j < layers.Count)
                    Future.setStatus(layers[j++], false, o.Viewport.Id);
            }
            // Active is applied last, so for any layer it shares with another entry, its settings
            // for this viewport win; sel must be a valid index into layers.
            Active.setStatus(layers[sel], true, o.Viewport.Id);
        }
    }
}
