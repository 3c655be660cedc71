#if SIGUARD_UI
namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
  public class GeoWebServerData
  {
    string _binding;
    string _servicename;
    int _port;

    public int Port
    {
      get { return _port; }
      set { _port = value; }
    }
    public string ServiceName
    {
      get { return _servicename; }
      set { _servicename = value; }
    }
    public string Binding
    {
      get { return _binding; }
      set { _binding = value; }
    }
    /// <summary>
    /// href for labels
    /// </summary>
    public string Href
    {
      get { return "http://localhost:" + _port + "/" + _servicename + "/"; }
    }
  }
}
