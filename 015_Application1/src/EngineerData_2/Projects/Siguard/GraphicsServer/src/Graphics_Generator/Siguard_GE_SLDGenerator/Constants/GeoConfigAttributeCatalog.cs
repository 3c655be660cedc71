/*
 * Supplies fixed string names for attributes of the geo configuration, such as port, binding,
 * state limits and icon path. Because they are const, C# copies their values into calling code at
 * compile time, so changing one needs a rebuild of every assembly that uses it.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  public class GeoConfigAttributeCatalog
  {
    public const string Port = "Port";
    public const string ServiceName = "ServiceName";
    public const string Binding = "Binding";
    public const string id = "id";
    public const string description = "description";
    public const string name = "name";
    /// <summary>
    /// The value is capitalized though the member is not, e.g. pushing gives "Pushing"; comparisons
    /// use the value, not the member name.
    /// </summary>
    public const string pushing = "Pushing";
    public const string selectable = "Selectable";
    public const string showchildren = "ShowChildren";
    public const string hideonstart = "HideOnStart";
    public const string permanent = "Permanent";
    public const string threaded = "Threaded";
    public const string NetworkLink = "NetworkLink";
    public const string DefaultState = "DefaultState";
    public const string MinInIntervall = "MinInIntervall";
    public const string MaxInIntervall = "MaxInIntervall";
    public const string MaxValue = "MaxValue";
    public const string MinValue = "MinValue";
    public const string GeoItemType = "GeoItemType";
    public const string GeoItemTypeRef = "GeoItemTypeRef";
    public const string displayedName = "displayedName";
    public const string order = "order";
    public const string GeometryType = "GeometryType";
    /// <summary>
    /// Here the case flips the other way: ImageState holds lowercase "imageState".
    /// </summary>
    public const string ImageState = "imageState";
    public const string IconPath = "IconPath";
  }
}
