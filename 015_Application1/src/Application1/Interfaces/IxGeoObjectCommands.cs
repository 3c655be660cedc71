/*
 * Command set for a geo object: show, hide, delete, mark, reset and update.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoObjectCommands
    {
        void cmd_Show();
        void cmd_Hide();
        void cmd_Delete();
        void cmd_Mark();
        void cmd_Reset();
        void cmd_Update();

    }
}
