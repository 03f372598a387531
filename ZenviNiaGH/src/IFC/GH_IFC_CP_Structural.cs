/*
 * Wraps IFC referents and structural items as Grasshopper goo derived from the product wrapper,
 * with curve members, point connections and surface members under the structural item wrapper.
 * FromStructuralItem picks the most specific of these from the entity's runtime type. The copy
 * constructors rewrap the other wrapper's Value cast to their entity type.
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
    public class GH_IFCReferent : GH_IFCProduct
    {
        public GH_IFCReferent() : base() { }
        /// <summary>
        /// Chains to the entity constructor, so the copy wraps a.Value cast to IfcReferent. The
        /// cast throws when Value holds another type.
        /// </summary>
        internal GH_IFCReferent(GH_IFCReferent a) : this((IfcReferent)a.Value) { }
        internal GH_IFCReferent(IfcReferent a) : base(a) { }
    }
    public class GH_IFCStructuralItem : GH_IFCProduct
    {
        public GH_IFCStructuralItem() : base() { }
        internal GH_IFCStructuralItem(IfcStructuralItem a) : base(a) { }
        internal GH_IFCStructuralItem(GH_IFCStructuralItem a) : this((IfcStructuralItem)a.Value) { }
        /// <summary>
        /// Checks for a curve member, then a point connection, then a surface member, and returns
        /// the first match. Any other structural item, and a null entity, falls through to the
        /// general GH_IFCStructuralItem.
        /// </summary>
        internal static GH_IFCStructuralItem FromStructuralItem(IfcStructuralItem a)
        {
            IfcStructuralCurveMember f = a as IfcStructuralCurveMember;
            if (f != null)
                return new GH_IFCStructuralCurveMember(f);
            IfcStructuralPointConnection c = a as IfcStructuralPointConnection;
            if (c != null)
                return new GH_IFCStructuralPointConnection(c);
            IfcStructuralSurfaceMember s = a as IfcStructuralSurfaceMember;
            if(s != null)
                return new GH_IFCStructuralSurfaceMember(s);
            return new GH_IFCStructuralItem(a);
        }
    }
    public class GH_IFCStructuralCurveMember : GH_IFCStructuralItem
    {
        public GH_IFCStructuralCurveMember() : base() { }
        internal GH_IFCStructuralCurveMember(IfcStructuralCurveMember a) : base(a) { }
        internal GH_IFCStructuralCurveMember(GH_IFCStructuralCurveMember a) : this((IfcStructuralCurveMember)a.Value) { }
    }
    public class GH_IFCStructuralPointConnection : GH_IFCStructuralItem
    {
        public GH_IFCStructuralPointConnection() : base() { }
        internal GH_IFCStructuralPointConnection(IfcStructuralPointConnection a) : base(a) { }
        internal GH_IFCStructuralPointConnection(GH_IFCStructuralPointConnection a) : this((IfcStructuralPointConnection)a.Value) { }
    }
    public class GH_IFCStructuralSurfaceMember : GH_IFCStructuralItem
    {
        public GH_IFCStructuralSurfaceMember() : base() { }
        internal GH_IFCStructuralSurfaceMember(IfcStructuralSurfaceMember a) : base(a) { }
        internal GH_IFCStructuralSurfaceMember(GH_IFCStructuralSurfaceMember a) : this((IfcStructuralSurfaceMember)a.Value) { }
    }
}
#endregion
