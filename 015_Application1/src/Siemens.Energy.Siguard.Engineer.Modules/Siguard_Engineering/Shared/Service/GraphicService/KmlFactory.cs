/*
 * Declares a stateless class that holds no fields and exposes only a parameterless constructor.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class KmlFactory
  {
    public KmlFactory()
    {
      
    }
  }
}
