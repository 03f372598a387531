/*
 * Colours the document objects of products by one quantity. A first pass over the quantity's
 * database reads each product's value, widens the minimum and maximum, and keeps the Rhino object
 * found by GlobalId. A second pass turns each value into its 0 to 1 fraction of that range and
 * sets it as the object colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using ZenviNia.Ifc;

namespace ZenviNia
{
  /// <summary>
  /// Colours every product carrying the selected quantity by where its value falls between the
  /// minimum and maximum found, as ggContourByProperty does for a property.
  /// </summary>
  public static class ggContourByQuantity
  {
    public static IfcPhysicalSimpleQuantity Quantity;
    public const string EnglishName = "prireVikContourByQuantity";

    public static Result runCommand(RhinoDoc doc)
    {
      if (Quantity == null)
      {
        ggBasic.printMessage("No quantity was selected for color coding. Cancelled"); return Result.Failure;
      }
      DatabaseIfc db = Quantity.Database;
      if (db == null)
      {
        ggBasic.printMessage("Unable to find data for quantity");
        return Result.Failure;
      }
      // Products with no Rhino object still widen the range, so colours are relative to every
      // product in the model that has the quantity.
      double dMin = double.MaxValue, dMax = double.MinValue;
      List<Tuple<RhinoObject, double>> listData = new List<Tuple<RhinoObject, double>>();
      foreach (IfcProduct product in db.Context.Extract<IfcProduct>())
      {
        double dv = product.propertySets().OfType<IfcElementQuantity>().Select(x => x.getQuantity(Quantity.Name)).Where(x => !double.IsNaN(x)).DefaultIfEmpty(double.NaN).First();
        if (double.IsNaN(dv))
          continue;
        dMin = Math.Min(dv, dMin);
        dMax = Math.Max(dv, dMax);
        RhinoObject ro = IfcElement.FindRhinoObject(doc, product.GlobalId);
        if (ro != null)
          listData.Add(new Tuple<RhinoObject, double>(ro, dv));
      }
      double range = dMax - dMin;
      foreach (Tuple<RhinoObject, double> tup in listData)
      {
        ObjectAttributes attr = tup.Item1.Attributes;
        attr.ColorSource = ObjectColorSource.ColorFromObject;
        // When all values are equal the range is 0 and every object gets 0, which contourColour
        // turns to blue (hue 4, sector 3, so 0,0,255).
        attr.ObjectColor = ggBasic.contourColour(range > 0 ? (tup.Item2 - dMin) / range : 0);
        doc.Objects.ModifyAttributes(tup.Item1, attr, true);
      }
      return Result.Success;
    }
  }
}
