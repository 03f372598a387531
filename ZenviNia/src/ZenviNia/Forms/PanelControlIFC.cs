/*
 * Defines an Eto panel whose content is a PropertyGrid, exposed internally as propertyGrid.
 */
using Eto.Forms;
using Eto.Drawing;

namespace ZenviNia.Forms {
    public class PanelControlIFC : Eto.Forms.Panel {
        internal PropertyGrid propertyGrid;
        /// <summary>
        /// Holds object Guids; the list starts empty and nothing in this class fills it.
        /// </summary>
        internal System.Collections.Generic.List<System.Guid> selectedIds = new System.Collections.Generic.List<System.Guid>();
        public PanelControlIFC() {
            this.propertyGrid = new PropertyGrid() { };
            Eto.Forms.TableLayout layout = new Eto.Forms.TableLayout();
            layout.Padding = new Padding(5);
            layout.Spacing = new Size(5, 5);
            layout.Rows.Add(new TableRow(this.propertyGrid));
            base.Content = this.propertyGrid;
        }
    }
}
