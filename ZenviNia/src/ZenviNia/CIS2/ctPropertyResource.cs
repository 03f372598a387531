using System.Collections.Generic;
using Rhino;
using GGL = ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
  public interface characterized_definition
  {
    /// <summary>
    /// Property definitions attached to this definition.
    /// </summary>
    List<property_definition> Properties { get; }
  }
  /// <summary>
  /// Original EXPRESS Name = 'characterized_product_definition': the SELECT of product_definition
  /// and product_definition_relationship
  /// </summary>
  public interface characterized_product_definition
  {
  }
  public interface represented_definition
  {
    /// <summary>
    /// Representations that relate the properties of this definition.
    /// </summary>
    List<property_definition_representation> Representations { get; }
  }
}
