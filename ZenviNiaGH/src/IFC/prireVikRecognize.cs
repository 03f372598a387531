/*
 * Takes any wrapped value, tries to recover an IFC entity from it, and outputs that entity in its
 * matching Grasshopper wrapper, or reports an error.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Windows;
using System.ComponentModel;
using System.ServiceModel;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikRecognize : ggGHComp
    {

        public prireVikRecognize()
          : base(ggGHInfo.NamePrefix + "Rocognize", "Recognize", "Recognizes an IFC object", ggGHInfo.Category, ggGHInfo.SubCategory)
        {
          Hidden = true;
        }
        public override GH_Exposure Exposure
        {
          get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
          pManager.AddGenericParameter("IFC", "IFC", "Object to Recognize", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
          pManager.AddGenericParameter("Element", "Element", "Recognized Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
          base.SolveInstance(DA);
          GH_ObjectWrapper ifc = null;
          if (!DA.GetData(0, ref ifc))
            return;
          BaseClassIfc bici = null;
          // Three attempts run in order: a direct cast to BaseClassIfc, then a cast to
          // ContainerIFC taking its PayLoad, then parsing the value's text as a ContainerIFC.
          if(!ifc.CastTo<BaseClassIfc>(out bici))
          {
            ContainerIFC co = null;
            if(ifc.CastTo(out co))
              bici = co.PayLoad;
          }
          // Text parsing runs only when both casts gave no entity.
          if (bici == null && (ContainerIFC.Parse(ifc.Value.ToString()) is ContainerIFC c))
            bici = c.PayLoad;

          if (bici != null)
          {
            try
            {
              GH_IFCEntity ei = GH_IFCEntity.Convert(bici);
              if (ei != null)
              {
                DA.SetData(0, ei);
                return;
              }
            }catch { }
          }
          // Reached whenever no entity was found or Convert returned null.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, " Unable to Recognise IFC Type");
        }
        public override Guid ComponentGuid
        {
          get { return new Guid("db586231-cef3-4ce7-8be0-0378a2d7423d"); }
        }
        protected override Bitmap Icon
        {
          get
          {
            return Properties.Resources.vgc;
          }
        }
    }
}
