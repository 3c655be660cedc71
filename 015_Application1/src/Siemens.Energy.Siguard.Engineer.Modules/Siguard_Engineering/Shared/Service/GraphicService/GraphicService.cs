/*
 * Declares a stateless class whose only member is an empty public constructor.
 */
namespace Siemens.Energy.Siguard.Engineer.GraphicsService
{
  public class GraphicService
  {
    public GraphicService()
    {

    }
  }
}
