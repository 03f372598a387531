/*
 * Specializes ggEnumParam for the sanitary terminal type enum nested in
 * ggCreateIFCSanitaryTerminalType, under a fixed component id.
 */
using System;

namespace ZenviNia.GH.IFC
{
    public class ParamIfcSanitaryTerminalType : ggEnumParam<ggCreateIFCSanitaryTerminalType.SanitaryTerminalTypeEnum>
    {
        public ParamIfcSanitaryTerminalType() : base() {  }
        public override Guid ComponentGuid {  get { return new Guid("0AF3E086-4ED6-4ADE-A6A7-C49468099036"); } }
    }
}
