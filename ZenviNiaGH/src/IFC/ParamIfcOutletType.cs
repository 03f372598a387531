/*
 * Specializes ggEnumParam for the outlet type enum nested in ggCreateIFCOutletElement, under a
 * fixed component id.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class ParamIfcOutletType : ggEnumParam<ggCreateIFCOutletElement.OutletTypeEnum>
    {
        public ParamIfcOutletType() : base() {  }
        public override Guid ComponentGuid {  get { return new Guid("78f49032-518c-4a30-bc40-9617dc23d437"); } }
    }
}
