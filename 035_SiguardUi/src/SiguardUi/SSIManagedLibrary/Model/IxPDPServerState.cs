/*
 * Lists the PDP server states that command clients receive through OnPdpMessage.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public enum ePdpState
    {
        Up,
        Down,
        NoLicense,
        Restart
    }
}
