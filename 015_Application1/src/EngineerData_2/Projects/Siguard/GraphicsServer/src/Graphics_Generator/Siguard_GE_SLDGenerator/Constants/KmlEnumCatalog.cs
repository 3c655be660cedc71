/*
 * Holds clampToGround, a value of the KML altitudeMode element.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  public class KmlEnumCatalog
  {
    public const string clampToGround = "clampToGround";
  }
}
