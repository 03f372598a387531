/*
 * Specializes ggEnumParam for the lamp type enum nested in ggCreateIFCLampElement, under a fixed
 * component id.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class ParamIfcLampType : ggEnumParam<ggCreateIFCLampElement.LampTypeEnum>
    {
        public ParamIfcLampType() : base() {  }
        public override Guid ComponentGuid {  get { return new Guid("b616a040-8494-49ff-8371-cd970c11db65"); } }
    }
}
