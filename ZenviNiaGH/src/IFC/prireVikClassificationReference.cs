/*
 * Exposes an IfcClassificationReference held in a Grasshopper wrapper as separate outputs.
 * SolveInstance reads the single wrapped input, casts it to the IFC type and writes each attribute
 * to the output at the index it was registered with. Nested IFC objects are wrapped again in their
 * own Grasshopper types, so other decomposing components can accept them. Optional or empty
 * attributes leave their outputs unset. The System.Linq import supplies the Select and SelectMany
 * calls used to build the list outputs.
 */
using System;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class prireVikClassificationReference : prireVikImportComponent
    {
        public prireVikClassificationReference()
          : base(nameof(ComponentId.ClassificationReference), "RFRNC", nameof(ComponentId.ClassificationReference), ComponentFolder, ThisAssembly.Documentation.Summary(typeof(Ifc.IfcClassificationReference)))
        {
            // Hides the component's viewport preview, because it only passes data along.
            Hidden = true;
        }
        /// <summary>
        /// Places the component in the primary section of its toolbar panel.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return Grasshopper.Kernel.GH_Exposure.primary;
            }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The only input, at index 0, takes one wrapped classification reference per solve.
            pManager.AddGenericParameter(nameof(GH_IFCClassificationReference), nameof(GH_IFCClassificationReference), nameof(GH_IFCClassificationReference), Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // The order of these nine registrations fixes output indices 0 to 8, and SolveInstance
            // writes to them by number, so the two lists must be reordered together.
            pManager.AddTextParameter(nameof(Ifc.IfcClassificationReference.Location), nameof(Ifc.IfcClassificationReference.Location), nameof(Ifc.IfcClassificationReference.Location), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcClassificationReference.Identification), nameof(Ifc.IfcClassificationReference.Identification), nameof(Ifc.IfcClassificationReference.Identification), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcClassificationReference.Name), nameof(Ifc.IfcClassificationReference.Name), nameof(Ifc.IfcClassificationReference.Name), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(Ifc.IfcClassificationReference.HasExternalReference), nameof(Ifc.IfcClassificationReference.HasExternalReference), nameof(Ifc.IfcClassificationReference.HasExternalReference), Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter(nameof(Ifc.IfcClassificationReference.ReferencedSource), nameof(Ifc.IfcClassificationReference.ReferencedSource), nameof(Ifc.IfcClassificationReference.ReferencedSource), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcClassificationReference.Description), nameof(Ifc.IfcClassificationReference.Description), nameof(Ifc.IfcClassificationReference.Description), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(nameof(Ifc.IfcClassificationReference.Sort), nameof(Ifc.IfcClassificationReference.Sort), nameof(Ifc.IfcClassificationReference.Sort), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(nameof(Ifc.IfcClassificationReference.ClassificationRefForObjects), nameof(Ifc.IfcClassificationReference.ClassificationRefForObjects), nameof(Ifc.IfcClassificationReference.ClassificationRefForObjects), Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter(nameof(Ifc.IfcClassificationReference.HasReferences), nameof(Ifc.IfcClassificationReference.HasReferences), nameof(Ifc.IfcClassificationReference.HasReferences), Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Runs the base component's solve step first, before any output is written.
            base.SolveInstance(DA);
            GH_IFCClassificationReference gh = null;
            // If no data arrives on input 0, the method returns and every output stays empty.
            if (!DA.GetData(0, ref gh))
                return;
            // The as cast yields null when the wrapped value is some other IFC type, and the next
            // line then quits without any message.
            ZenviNia.Ifc.IfcClassificationReference p = gh.Value as ZenviNia.Ifc.IfcClassificationReference;
            if (p== null) return;
            DA.SetData(0, p.Location);
            DA.SetData(1, p.Identification);
            DA.SetData(2, p.Name);
            // Always written, so an empty reference list produces an empty list rather than no
            // data.
            DA.SetDataList(3, p.HasExternalReference.Select(x => new GH_IFCEntity(x)));
            // The referenced source may be either a classification or another classification
            // reference, and each kind gets its matching wrapper; any other type, or null, leaves
            // output 4 empty.
            if (p.ReferencedSource is Ifc.IfcClassification classification)
                DA.SetData(4, new GH_IFCClassification(classification));
            else if (p.ReferencedSource is Ifc.IfcClassificationReference cr)
                DA.SetData(4, new GH_IFCClassificationReference(cr));
            DA.SetData(5, p.Description);
            DA.SetData(6, p.Sort);
            // Flattens the related objects of every relationship into one list, so two
            // relationships holding 3 and 2 objects produce 5 entries. Each object passes through
            // an as cast to BaseClassIfc before GH_IFCEntity.Convert. When there are no
            // relationships, output 7 is not set.
            if(p.ClassificationRefForObjects.Count> 0)
                DA.SetDataList(7, p.ClassificationRefForObjects.SelectMany(x =>x.RelatedObjects).Select(x => GH_IFCEntity.Convert( x as ZenviNia.Ifc.BaseClassIfc)));
            // Child references are wrapped in the same type as this component's input, so any of
            // them can be fed back in to walk down the hierarchy.
            if (p.HasReferences.Count >0 )
                DA.SetDataList(8, p.HasReferences.Select(x => new GH_IFCClassificationReference(x)));

        }
        /// <summary>
        /// Grasshopper matches saved instances to this id, so it must stay the same across builds.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ComponentId.ClassificationReference); } }
        /// <summary>
        /// Uses the same bitmap resource as the other components in this folder.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
