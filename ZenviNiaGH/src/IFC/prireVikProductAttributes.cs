/*
 * Reads IFC attributes stored as user strings on a Rhino object in the active document. The object
 * is found by the Guid input. The fixed outputs are then filled from RhinoCommon's predefined IFC
 * user-string keys for entity class, name, description, object type, globally unique id and type.
 * Further keys from the second input are looked up the same way and returned as a list in the same
 * order, and any missing or empty value is output as null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI.Controls;

namespace ZenviNia.GH.IFC
{
    public class prireVikProductAttributes : ggGHComp
    {
        public prireVikProductAttributes()
          : base("IFCProductAttributes", "IFCAttributes", "Get IFC attributes of Rhino object", "ZenviNia", "IFC") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Guid", "G", "Rhino Object Guid", GH_ParamAccess.item);
            pManager.AddTextParameter("IFC Attributes", "A", "Attributes for lookup beyond [\"Class\", \"Name\", \"Description\", \"ObjectType\", \"GlobalId\", \"Type\"]", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Class", "C", "Class", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "IFC Description from object", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "O", "IFC Object Type ", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "Rhino object identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "G", "IFC Type Identifier from object or PredefinedType", GH_ParamAccess.item);
            pManager.AddTextParameter("Custom Attributes", "A", "Values for each corresponding User String", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // A missing Guid input, no active document, or no object with that Guid each stop the
            // solve with an error message before any output is set.
            GH_Guid structure = null;
            if (!DA.GetData(0, ref structure))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Rhino Object Guid not provided");
                return;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ArchiCAD could not be locaded");
                return;
            }
            RhinoObject ro = doc.Objects.Find(structure.Value);
            if (ro == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Object in ArchiCAD not found for Guid " + structure.Value.ToString());
                return;
            }
            ObjectAttributes attr = ro.Attributes;
            string s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcEntityUserString);
            // IsNullOrEmpty folds both absent and empty user strings into null, so downstream sees
            // no value rather than an empty string.
            DA.SetData(0, string.IsNullOrEmpty(s) ? null : s);
            s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcNameUserString);
            // Name falls back to the Rhino object's own name when no IFC name user string is set;
            // if both are empty, the output is null.
            if (string.IsNullOrEmpty(s))
                s = attr.Name;
            DA.SetData(1, string.IsNullOrEmpty(s) ? null : s);
            s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcDescriptionUserString);
            DA.SetData(2, string.IsNullOrEmpty(s) ? null : s);
            s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcObjectTypeUserString);
            DA.SetData(3, string.IsNullOrEmpty(s) ? null : s);
            s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcGloballyUniqueIdUserString);
            DA.SetData(4, string.IsNullOrEmpty(s) ? null : s);
            s = attr.GetUserString(Rhino.Runtime.Interop.Ifc.IfcTypeUserString);
            DA.SetData(5, string.IsNullOrEmpty(s) ? null : s);
            // keys comes from input index 1, the attribute list, and ss gets one entry per key in
            // the same order, so output item k answers key k. Example: with keys Fire and Load
            // where only Load is set, the output is null followed by Load's value.
            List<string> keys = new List<string>();
            List<string> ss = new List<string>();
            if (DA.GetDataList(1, keys))
            {
                foreach (string key in keys)
                {
                    s = attr.GetUserString(key);
                    ss.Add(string.IsNullOrEmpty(s) ? null : s);
                }
            }
            // If GetDataList returns false, the loop is skipped and an empty list is still set on
            // the last output.
            DA.SetDataList(6, ss);
        }
        protected override Bitmap Icon => Properties.Resources.IFCProduct;
        public override Guid ComponentGuid { get { return new Guid("16064E99-0EC6-4BE1-8B24-A8112D0614A9"); } }
    }
}
