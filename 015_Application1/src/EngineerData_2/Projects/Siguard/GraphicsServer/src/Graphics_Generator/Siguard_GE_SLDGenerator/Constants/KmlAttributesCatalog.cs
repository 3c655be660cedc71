/*
 * Names three attributes, id, targetId and maxLines, each valued as spelled.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  public class KmlAttributesCatalog
  {
    public const string id = "id";
    public const string targetId = "targetId";
    public const string maxLines = "maxLines";
  }
}
