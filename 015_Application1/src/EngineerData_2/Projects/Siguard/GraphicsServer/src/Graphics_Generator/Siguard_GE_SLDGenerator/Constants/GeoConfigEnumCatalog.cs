/*
 * Names the two state values, "normal" and "selected", as lowercase constants.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  public class GeoConfigEnumCatalog
  {
    public const string normal = "normal";
    public const string selected = "selected";
  }
}
