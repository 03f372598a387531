/*
 * Stores a list of shells (IfcShell) as the boundary of a surface model, reads and writes them as
 * STEP text and XML, shows them in a tree view, and turns them into Rhino geometry.
 * GenerateGeometry picks a mesh or a Brep from the options and a face-count threshold. It falls
 * back from mesh to combined Brep to one Brep per face. getBrep keeps the combined Brep in mBrep
 * and hands out duplicates, so later calls skip rebuilding. Tessellation and optimization paths
 * give new representation items when the boundary holds a single suitable shell.
 */
using ZenviNia.Ifc;
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.Forms;
using Eto.Forms;

namespace ZenviNia.Ifc
{
  [Serializable]
  public class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
  {
    /// <summary>
    /// Combined Brep cached by getBrep; callers always receive DuplicateBrep copies, so changes
    /// they make never reach the cached instance.
    /// </summary>
    internal Brep mBrep;
    public override TreeNodeBaseIfc RequestRootNode(TreeNodeBaseIfc node, bool expand, string prefix)
    {
      // Always passes true, so the node is expanded whatever the caller asked.
      return base.RequestRootNode(node, true, prefix);
    }

    public override void RequestNodes(TreeGridView treeView, TreeNodeBaseIfc node)
    {
      base.RequestNodes(treeView, node);
      addNodes(this.SbsmBoundary, "SbsmBoundary", node);
    }
    internal override IfcRepresentationItem CreateTessellatedSet(IfcRoot.GeometryContext opt)
    {
      double t = Database.Tolerance;
      // Only a one-shell boundary is tessellated; with no shells or several, or when the face set
      // cannot be built, the result is null.
      if (SbsmBoundary.Count == 1)
      {
        IfcShell shell = SbsmBoundary.First();
        IfcTessellatedFaceSet tfs = IfcRepresentationItem.CreateTessellatedFaceSet(Database, shell.CfsFaces, IfcLogicalEnum.UNKNOWN, t);
        if (tfs != null)
        {
          ReplaceDatabase(tfs);
          return tfs;
        }
      }
      return null;
    }
    internal STEP.SET<IfcShell> mSbsmBoundary = new STEP.SET<IfcShell>();
    public STEP.SET<IfcShell> SbsmBoundary { get { return mSbsmBoundary; } }
    internal IfcShellBasedSurfaceModel() : base() { }
    internal IfcShellBasedSurfaceModel(DatabaseIfc db, IfcShellBasedSurfaceModel p, DuplicateOptions options) : base(db, p, options)
    {
      // Each shell is duplicated into the target database with the same options, keeping the
      // original order.
      mSbsmBoundary.AddRange(p.mSbsmBoundary.Select(x => db.Factory.Duplicate(x, options)));
    }
    public IfcShellBasedSurfaceModel(IfcShell shell) : base(shell.Database)
    {
      mSbsmBoundary.Add(shell);
    }
    /// <summary>
    /// The database is taken from the first shell, so the list must not be empty.
    /// </summary>
    public IfcShellBasedSurfaceModel(List<IfcShell> shells) : base(shells[0].Database)
    {
      mSbsmBoundary.AddRange(shells);
    }

    protected override List<T> Extract<T>(Type type)
    {
      List<T> l = base.Extract<T>(type);
      foreach (BaseClassIfc bc in SbsmBoundary)
        l.AddRange(bc.Extract<T>());
      return l;
    }
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      // Writes only the shell references, e.g. shells with ids 12 and 15 give "(#12,#15)".
      return "(" + String.Join(",", mSbsmBoundary.Select(x => "#" + x.StepId.ToString())) + ")";
    }
    internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> dictionaryInstances)
    {
      // Strips the outer parentheses and looks up each referenced id; the as-cast gives null for
      // entries that are not shells, and an id not in the dictionary throws.
      SbsmBoundary.AddRange(ParserSTEP.SplitListLinks(str.Substring(1, str.Length - 2)).Select(x => dictionaryInstances[x] as IfcShell));
    }
    internal override void ReadXml(XmlElement e)
    {
      base.ReadXml(e);
      foreach (XmlNode child in e.ChildNodes)
      {
        // Only children named exactly "SbsmBoundary" are read; elements that do not resolve to a
        // shell are skipped.
        if (string.Compare(child.Name, "SbsmBoundary") == 0)
        {
          foreach (XmlNode n in child.ChildNodes)
          {
            IfcShell shell = Database.ReadXmlElement<IfcShell>(n as XmlElement);
            if (shell != null)
              mSbsmBoundary.Add(shell);
          }
        }
      }
    }
    internal override void WriteXml(XmlElement parent, BaseClassIfc host, Dictionary<string, XmlElement> steppedEntities)
    {
      base.WriteXml(parent, host, steppedEntities);
      XmlElement map = parent.OwnerDocument.CreateElement("SbsmBoundary", Database.mXmlNamespace);
      parent.AppendChild(map);
      foreach(IfcShell shell in mSbsmBoundary)
      {
        map.AppendChild((shell as BaseClassIfc).toXmlElement(parent.OwnerDocument, "", this, steppedEntities));
      }
    }
    internal override bool IsGeometricallyEqual(BaseClassIfc p, double dTol)
    {
      if (p is IfcShellBasedSurfaceModel x)
      {
        // Shells are compared pairwise in stored order, so the same shells in a different order
        // count as unequal.
        if (mSbsmBoundary.Count != x.mSbsmBoundary.Count)
          return false;
        List<IfcShell> sb = SbsmBoundary.ToList(), sbx = x.SbsmBoundary.ToList();
        for (int i = 0; i < sb.Count; i++)
        {
          BaseClassIfc x1 = sb[i] as BaseClassIfc, x2 = sbx[i] as BaseClassIfc;
          if (!x1.IsGeometricallyEqual(x2, dTol))
            return false;
        }
      }
      else
        return false;
      // Once every shell matches, the final answer comes from the base equivalence check.
      return base.IsEquivalentTo(p, dTol);
    }
    internal bool AllFacesSatisfyPrimaryTest()
    {
      // True only if every face of every shell is planar; a boundary with no shells or faces
      // passes.
      foreach (IfcShell shell in mSbsmBoundary)
      {
        foreach (IfcFace face in shell.CfsFaces)
        {
          if (!face.isPlanar())
            return false;
        }
      }
      return true;
    }
    internal bool AllFacesSatisfySecondaryTest()
    {
      // True only if every face of every shell is a triangle; an empty boundary passes.
      foreach(IfcShell shell in mSbsmBoundary)
      {
        foreach(IfcFace face in shell.CfsFaces)
        {
          if (!face.isAnyTriangle())
            return false;
        }
      }
      return true;
    }
    internal override int GetStepNumber()
    {
      // Uses the last shell's step number when it is a representation item, otherwise this item's
      // own StepId.
      IfcRepresentationItem item = (SbsmBoundary.LastOrDefault() as IfcRepresentationItem);
      if (item != null)
        return item.GetStepNumber();
      else
        return StepId;
    }
    protected override bool DisposeWorker(bool children)
    {
      if (children)
      {
        // Iterates over a copy of the set while the shells are disposed.
        foreach (IfcShell item in mSbsmBoundary.ToList())
          (item as BaseClassIfc).Dispose(children);
      }
      return base.DisposeWorker(children);
    }

    internal override List<GeometryBase> GenerateGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> ignore)
    {
      // Example: with MaxFacesFacetedAsBrep 500 and shells of 300 and 250 faces, 550 > 500 forces
      // a mesh; a threshold of zero or less disables this check.
      bool mesh = options.ConnectedFaceSetsAsMesh;
      if (!mesh)
      {
        int npls = options.MaxFacesFacetedAsBrep;
        if (npls > 0 && (SbsmBoundary.Select(x => x.CfsFaces.Count).Sum()) > npls)
          mesh = true;
      }
      if (mesh)
      {
        // A null or invalid mesh falls through to the Brep attempt instead of failing.
        Mesh m = GetAdjustedMesh(options, cache);
        if (m != null && m.IsValid)
          return new List<GeometryBase>() { m };
      }
      Brep breps = getBrep(options, cache);
      if (breps != null && breps.IsValid)
        return new List<GeometryBase>() { breps };
      // Last resort: one Brep per face; any failed face prints a message and adds this item to
      // ignore, but the valid face Breps are still returned.
      bool success = true;
      List<GeometryBase> l = new List<GeometryBase>();
      foreach (IfcShell shell in SbsmBoundary)
      {
        foreach (IfcFace face in shell.CfsFaces)
        {
          Brep b = face.getBrep(options, cache);
          if (b != null && b.IsValid)
            l.Add(b);
          else
            success = false;
        }
      }
      if (!success)
      {
        ggBasic.printMessage("Could not faceset " + ToString() + " filling as Brep");
        ignore.Add(this);
      }
      return l;
    }
    internal override List<GeometryBase> GenerateGeometryFromItems(IfcRepresentationItem.GeometryGenerateOptions options, List<IfcRepresentationItem> ignore, List<Transform> transformsToApply, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> cacheHandled)
    {
      // On failure the item is only marked in cacheHandled and null is returned; on success the
      // conversion decides what is handled.
      Brep b = getBrep(options, cache);
      if (b != null)
        return ConvertBrepsToGeometry(b, ignore, transformsToApply, options, cache, ref cacheHandled);
      else
        ggBasic.printMessage("Could not faceset " + ToString()+" filling as Brep with transform");
      cacheHandled.Add(this);
      return null;
    }
    protected override Mesh getMeshWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
    {
      Mesh m = new Mesh();
      double tol = options.Tolerance;
      // One octree is shared by all shells, so each shell's setMesh appends to the same mesh with
      // a common node lookup.
      NodeOctree nodes = new NodeOctree(tol);
      foreach (IfcShell shell in SbsmBoundary)
        shell.setMesh(ref m, tol, nodes);
      return m;
    }

    internal override Brep getBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
    {
      // Cache hit: no shell is rebuilt.
      if (mBrep != null)
        return mBrep.DuplicateBrep();
      List<Brep> breps = new List<Brep>();
      foreach(var shell in SbsmBoundary)
      {
        if (shell != null)
        {
          Brep b = shell.getBrep(options.MaxFacesFacetedAsBrep, options.Tolerance, options.AngleTolerance);
          if (b != null && b.IsValid)
            breps.Add(b);
        }
      }
      // If any shell is null or gives an invalid Brep, the whole result is null.
      if (SbsmBoundary.Count > breps.Count)
        return null;
      else if(breps.Count==1)
      {
        mBrep = breps[0];
        return mBrep.DuplicateBrep();
      }
      else if (options.Precise)
      {
        // Precise mode joins the shell Breps first; a single joined piece is cached directly, and
        // several pieces are merged into one Brep.
        Brep[] jb = Brep.JoinBreps(breps, Database.Tolerance);
        if (jb == null || jb.Length == 0)
          return null;
        else if (jb.Length == 1)
        {
          mBrep = jb[0];
          return mBrep.DuplicateBrep();
        }
        mBrep = Brep.MergeBreps(jb, Database.Tolerance);
        if (mBrep != null)
          return mBrep.DuplicateBrep();
      }
      else
        mBrep = Brep.MergeBreps(breps, Database.Tolerance);
      if (mBrep != null)
        return mBrep.DuplicateBrep();

      return null;

    }
    internal override GeometryBase GetBrepGeometry(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
    {
      bool mesh = options.ConnectedFaceSetsAsMesh;
      // The mesh option wins outright; otherwise the Brep is tried first and a mesh is used only
      // when it is null.
      if (mesh)
        return GetAdjustedMesh(options, cache);
      Brep breps = GetBrep(options);
      if (breps != null)
        return breps;
      return GetAdjustedMesh(options, cache);
    }
    public override BoundingBox GetBoundingBox(bool accurate, double tol)
    {
      // Starts empty and unions each shell's box, so a model with no shells returns
      // BoundingBox.Empty.
      BoundingBox bb = BoundingBox.Empty;
      foreach (IfcShell s in SbsmBoundary)
        bb.Union(s.GetBoundingBox(accurate, tol));
      return bb;
    }

    internal void TransformBoundaryPoints(Transform trans)
    {
      // Step ids already seen keep a point shared by several loops from being transformed twice,
      // e.g. a corner used by three faces is moved once; only IfcPolyLoop bounds are visited.
      List<int> dntMods = new List<int>();
      List<IfcCartesianPoint> l = new List<IfcCartesianPoint>();
      foreach (IfcShell shell in SbsmBoundary)
        foreach (IfcFace face in shell.CfsFaces)
          foreach (var bound in face.orderedBounds().Select(x => x.Bound).OfType<IfcPolyLoop>())
            foreach (IfcCartesianPoint cp in bound.Polygon)
            {
              if (dntMods.Contains(cp.StepId))
                continue;
              dntMods.Add(cp.StepId);
              l.Add(cp);
            }
      // Points are gathered first and transformed afterwards, so the walk never meets points that
      // have already moved.
      foreach (IfcCartesianPoint item in l)
        item.synchronizeValues(trans);
    }

    internal override List<IfcRepresentationItem> CreateOptimizedGeometry(IfcRepresentationItem.GeometryOptimizeOptions opt)
    {
      // Applies only to a single IfcClosedShell; BrepFaceMapper confirms the faces really close
      // before they are rewrapped as a faceted Brep.
      if (SbsmBoundary.Count==1 && SbsmBoundary.First() is IfcConnectedFaceSet is_cfs && is_cfs is IfcClosedShell ics)
      {
        BrepFaceMapper cc = new BrepFaceMapper(is_cfs);
        if (cc.isClosed())
        {
          var b = new IfcFacetedBrep(new IfcClosedShell(is_cfs.CfsFaces));
          // The faceted Brep's own optimization is preferred; if it yields nothing, the faceted
          // Brep itself is returned.
          List <IfcRepresentationItem> reps = b.CreateOptimizedGeometry(opt);
          if (reps != null && reps.Count > 0)
            return reps;
          return new List<IfcRepresentationItem>() { b };
        }
      }
      // Otherwise each connected face set is optimized in place, non-face-set shells are skipped,
      // and null signals no replacement item.
      foreach (IfcConnectedFaceSet fs in SbsmBoundary.Select(x => x as IfcConnectedFaceSet))
        fs?.GetOptimizedGeometry(opt);
      return null;
    }
  }
}
