/*
 * Assigns an IFC type object to an IFC object in a Grasshopper component and outputs the resulting
 * typing relationship. Each assignment is recorded in mIsTypedBy. ClearData, which Grasshopper
 * calls before recomputing, walks that record and removes the types again, so assignments from one
 * solution do not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;

 
namespace ZenviNia.GH.IFC
{
    public class prireVikRelateType : ggGuidCompIFC
    {
        /// <summary>
        /// Holds the object and type pairs assigned by this component since the last ClearData,
        /// which reads and then empties the list.
        /// </summary>
        List<Tuple<IfcObject, IfcTypeObject>> mIsTypedBy = new List<Tuple<IfcObject, IfcTypeObject>>();
        public prireVikRelateType() : base(ggLanguage.IFCModule + ggLanguage.IFCRelateType, ggLanguage.IFCModule + ggLanguage.IFCRelateType, ggLanguage.IFCModule + ggLanguage.IFCRelateTypesubCategory, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCRelateType) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) 
        { 
            pManager.AddGenericParameter(ggLanguage.IFCTypeObject + ggLanguage.IFCInput, ggLanguage.IFCTypeObject + ggLanguage.IFCInput, ggLanguage.IFCTypeObject + ggLanguage.IFCInput, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggLanguage.IFCBaseClassRoot + ggLanguage.IFCList, ggLanguage.IFCBaseClassRoot + ggLanguage.IFCList, ggLanguage.IFCBaseClassRoot + ggLanguage.IFCList, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggLanguage.IFCRelationship + ggLanguage.IFCReference, ggLanguage.IFCRelationship + ggLanguage.IFCReference, ggLanguage.IFCRelationship + ggLanguage.IFCReference, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCTypeObject typeGoo = null;
            if (!DA.GetData(0, ref typeGoo))
                return;
            GH_IFCObject slotGoo = null;
            if (!DA.GetData(1, ref slotGoo))
                return;

            IfcTypeObject typeObject = typeGoo.Value as IfcTypeObject;
            IfcObject obj = slotGoo.Value as IfcObject;
            // Sets the type on the object itself; the pair is then recorded so that the next
            // ClearData can undo the assignment.
            obj.setRelatingType(typeObject);
            mIsTypedBy.Add(new Tuple<IfcObject, IfcTypeObject>(obj, typeObject));
            // The relationship is output only when setting the type left a typing relationship on
            // the object.
            if (obj.mIsTypedBy != null)
                DA.SetData(0, new GH_IFCRelationship(obj.mIsTypedBy));
        }
        public override Guid ComponentGuid { get { return new Guid("BA179DBF-88B8-40c2-95A6-853A42E80FAD"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
        public override void ClearData()
        {
            base.ClearData();
            foreach(Tuple<IfcObject, IfcTypeObject> tuple in mIsTypedBy)
            {
                IfcTypeObject to = tuple.Item1.RelatingType();
                // The type is cleared only if the object still has the recorded type, compared by
                // StepId; an assignment made later is left alone. For example, if a type with step
                // id 12 was recorded but the object is now typed by 15, nothing changes.
                if (to != null && tuple.Item2 != null && to.StepId == tuple.Item2.StepId)
                    tuple.Item1.setRelatingType(null);
            }
            mIsTypedBy.Clear();
        }
    }

}
