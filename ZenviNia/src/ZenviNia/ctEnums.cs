namespace ZenviNia
{
  /// <summary>
  /// Represents a attribute to axis2 placement enumeration
  /// </summary>
  public enum AXIS { X, Y, Z
  }
  /// <summary>
  /// Represents a selection of IfcProduct or IfcType attributes
  /// </summary>
  public enum IFCAttEnum { IFCSTOREY, IFCTYPE, IFCZONE, IFCWALL
  }
  /// <summary>
  /// A plain yes or no choice shown to the user.
  /// </summary>
  public enum ACCEPT { YES, NO }
}
