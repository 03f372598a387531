/*
 * Wraps IFC distribution entities, from the general distribution element down to cable carrier,
 * cable, duct and pipe segments, as Grasshopper goo whose class tree follows the entity tree. Each
 * wrapper class has an empty constructor, one that wraps an entity of its type, and a copy
 * constructor that rewraps the other wrapper's Value cast to that type. FromFlowSegment picks the
 * most specific segment wrapper from the entity's runtime type.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.DocObjects;
#region GH
namespace ZenviNia.GH.IFC
{
    public class GH_IFCDistributionElement : GH_IFCElement
    {
        public GH_IFCDistributionElement() : base() { }
        internal GH_IFCDistributionElement(IfcDistributionElement a) : base(a) { }
        /// <summary>
        /// The copy wraps whatever a.Value holds, cast to IfcDistributionElement; the cast throws
        /// when Value holds an object of another type.
        /// </summary>
        internal GH_IFCDistributionElement(GH_IFCDistributionElement a) : this((IfcDistributionElement)a.Value) { }
        /// <summary>
        /// Always yields a plain GH_IFCDistributionElement, typed as GH_IFCElement, even when the
        /// entity is a flow element or segment.
        /// </summary>
        internal static GH_IFCElement FromDistributionElement(IfcDistributionElement a)
        {
            return new GH_IFCDistributionElement(a);
        }
    }
    public class GH_IFCDistributionFlowElement : GH_IFCDistributionElement
    {
        public GH_IFCDistributionFlowElement() : base() { }
        internal GH_IFCDistributionFlowElement(IfcDistributionFlowElement a) : base(a) { }
        internal GH_IFCDistributionFlowElement(GH_IFCDistributionFlowElement a) : this((IfcDistributionFlowElement)a.Value) { }
    }
    public class GH_IFCFlowSegment : GH_IFCDistributionFlowElement
    {
        public GH_IFCFlowSegment() : base() { }
        internal GH_IFCFlowSegment(IfcFlowSegment a) : base(a) { }
        internal GH_IFCFlowSegment(GH_IFCFlowSegment a) : this((IfcFlowSegment)a.Value) { }
        /// <summary>
        /// Tests the runtime type in a fixed order and returns the first match: an IfcDuctSegment
        /// fails the cable carrier and cable tests and comes back as a GH_IFCDuctSegment.
        /// </summary>
        internal static GH_IFCFlowSegment FromFlowSegment(IfcFlowSegment a)
        {
            IfcCableCarrierSegment i = a as IfcCableCarrierSegment;
            if (i != null)
                return new GH_IFCCableCarrierSegment(i);
            IfcCableSegment c = a as IfcCableSegment;
            if (c != null)
                return new GH_IFCCableSegment(c);
            IfcDuctSegment d = a as IfcDuctSegment;
            if (d != null)
                return new GH_IFCDuctSegment(d);
            IfcPipeSegment p = a as IfcPipeSegment;
            if(p != null)
                return new GH_IFCPipeSegment(p);
            // Any other flow segment, and a null entity, gets the general segment wrapper.
            return new GH_IFCFlowSegment(a);
        }
    }
    public class GH_IFCCableCarrierSegment : GH_IFCFlowSegment
    {
        public GH_IFCCableCarrierSegment() : base() { }
        internal GH_IFCCableCarrierSegment(IfcCableCarrierSegment a) : base(a) { }
        internal GH_IFCCableCarrierSegment(GH_IFCCableCarrierSegment a) : this((IfcCableCarrierSegment)a.Value) { }   
    }
    public class GH_IFCCableSegment : GH_IFCFlowSegment
    {
        public GH_IFCCableSegment() : base() { }
        internal GH_IFCCableSegment(IfcCableSegment a) : base(a) { }
        internal GH_IFCCableSegment(GH_IFCCableSegment a) : this((IfcCableSegment)a.Value) { }   
    }
    public class GH_IFCDuctSegment : GH_IFCFlowSegment
    {
        public GH_IFCDuctSegment() : base() { }
        internal GH_IFCDuctSegment(IfcDuctSegment a) : base(a) { }
        internal GH_IFCDuctSegment(GH_IFCDuctSegment a) : this((IfcDuctSegment)a.Value) { }   
    }
    public class GH_IFCPipeSegment : GH_IFCFlowSegment
    {
        public GH_IFCPipeSegment() : base() { }
        public GH_IFCPipeSegment(IfcPipeSegment r) : base(r) { }
        internal GH_IFCPipeSegment(GH_IFCPipeSegment a) : this((IfcPipeSegment)a.Value) { }
    }
}
#endregion
