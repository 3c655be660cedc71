/*
 * Key strings for the Engineer's project and undo/redo commands. Each value equals its constant's
 * name.
 */
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants
{
    public class CommandNames
    {
        public const string Project_New = "Project_New";
        public const string Project_Open = "Project_Open";
        public const string Project_Save = "Project_Save";
        public const string Project_Close = "Project_Close";
        public const string Project_Activate = "Project_Activate";
        public const string Project_Print = "Project_Print";
        /// <summary>
        /// Undo and Redo carry no Project_ prefix in either name or value.
        /// </summary>
        public const string Undo = "Undo";
        public const string Redo = "Redo";
    }
}
