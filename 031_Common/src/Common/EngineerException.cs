/*
 * Shows an error dialog, logs the message at Error severity, and lets the user end the application
 * with Cancel. The two trace classes each write free text to the Enterprise Library logger under
 * one fixed category, "Revision" or "CleaningLady".
 */
using System.Windows.Forms; // MessageBox
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{
	/// <summary>
	/// Centralized error output
	/// </summary>
	public class ErrorInfoHandler
	{
		public static void Show(string message, string caption)
		{
            LogEntry logEntry = new LogEntry();
            DialogResult result = DialogResult.OK;
           
			// The log text is built before the prompt is appended to message, so the log holds
			// only the original message and the caption.
			logEntry.Message = message +"(" + caption + ")";
			message += "\r\nClick OK to proceed and Cancel to stop application";
			result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
			
			// log
			logEntry.Severity = System.Diagnostics.TraceEventType.Error;
			// The entry is written only after the modal dialog returns, that is, once the user has
			// answered.
			Logger.Write(logEntry);
			
			// Cancel == stop
			if (result == DialogResult.Cancel)
			{
				// Exit is requested after the entry is written, so choosing Cancel still leaves a
				// log record.
				Application.Exit();
			}
		}
	}

    public class RevisionTrace
    {
        public static void Write(string text)
        {
            // initialize the Log objects
            LogEntry logEntrybyrevision = new LogEntry();

            // write in the revision category
            logEntrybyrevision.Categories.Add("Revision");
            logEntrybyrevision.Message = text;            
            Logger.Write(logEntrybyrevision);            
        }
    }

    public class TemporaryTrace
    {
        public static void Write(string text)
        {
            // initialize the Log objects
            LogEntry logEntrybyTemporayFunction = new LogEntry();

            logEntrybyTemporayFunction.Categories.Add("CleaningLady");
            logEntrybyTemporayFunction.Message = text;
            Logger.Write(logEntrybyTemporayFunction);
        }
       

    }

}
