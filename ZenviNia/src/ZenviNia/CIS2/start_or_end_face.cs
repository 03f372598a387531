/*
 * Selects between the start face and the end face in CIS2 data.
 */
using Rhino.Geometry;

namespace ZenviNia.CIS2
{
  public enum start_or_end_face { START_FACE, END_FACE
  }
}
