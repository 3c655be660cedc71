/*
 * Declares the client callbacks for PDP state changes and for sent and finished commands.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxSsiCommandClient
    {
        void OnPdpMessage(ePdpState state);
        void OnCommandSent(CommandInfo cinfo);
        void OnCommandFinished(CommandInfo cinfo);
    }
}
