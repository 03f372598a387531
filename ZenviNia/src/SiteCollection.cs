/*
 * Parses a collection of site elements, creating each SiteElement in document order on one thread
 * and then parsing them concurrently.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Threading.Tasks;

internal class SiteCollection : LandXmlBase
{
  internal List<SiteElement> Sites = new List<SiteElement>();
  public override string Prefix { get { return SiteCollectionTag; } }
  internal SiteCollection() { }
  internal SiteCollection(List<SiteElement> sites)
  {
    Sites = sites;
  }
  internal static new SiteCollection Parse(XmlNode n)
  {
    ParallelOptions parallelOptions = new ParallelOptions();
    parallelOptions.MaxDegreeOfParallelism = Environment.ProcessorCount;
    SiteCollection result = new SiteCollection();

    // Sites join result.Sites before the parallel step, so the list order follows the XML
    // whichever parse finishes first.
    List<Tuple<SiteElement, XmlNode>> sites = new List<Tuple<SiteElement, XmlNode>>();
    for (int i = 0; i < n.ChildNodes.Count; i++)
    {
      XmlNode xn = n.ChildNodes[i];
      if (string.Compare(xn.Name, SiteElement.SiteElementTag, true) == 0)
      {
        SiteElement s = new SiteElement();
        result.Sites.Add(s);
        sites.Add(new Tuple<SiteElement, XmlNode>(s, xn));
      }
    }
    // Any exception from a site's parse is passed on to the caller.
    try
    {
      if (sites.Count > 0)
        Parallel.ForEach(sites, parallelOptions, featAction => { featAction.Item1.Parse(featAction.Item2, parallelOptions); });
    }
    catch
    {
      throw;
    }
    return result;
  }
  internal static string SiteCollectionTag = StringTable.DecodeString(31225);
}
