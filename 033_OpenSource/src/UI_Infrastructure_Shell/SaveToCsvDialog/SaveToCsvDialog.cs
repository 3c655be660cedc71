/*
 * Reuses the name dialog to ask for a CSV file name. CsvName reads and writes the name text box,
 * and the presenter decides whether the entered name can be accepted.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Asks for the name of the CSV file the data between the locators is saved to.
    /// </summary>
    [SmartPart]
    public class SaveToCsvDialog : SnapShotNameDialog, ISaveToCsvDialog
    {
        public SaveToCsvDialog()
        {
            NameLabel = "File name:";
        }

        public string CsvName
        {
            get { return EnteredName; }
            set { EnteredName = value; }
        }

        [CreateNew]
        public SaveToCsvDialogPresenter Presenter
        {
            set
            {
                SaveToCsvDialogPresenter presenter = value;
                presenter.View = this;
                // The name box's TextChanged handler calls this delegate for every edit, and it
                // reads CsvName at call time, so the presenter always judges the current text. It
                // must be set before the first text change, because the handler calls CanAccept
                // directly.
                CanAccept = delegate { return presenter.CanAcceptName(CsvName); };
                SetPresenter(presenter, presenter.OnViewReady, presenter.OnCloseView, presenter.OnOk, presenter.OnAbort);
            }
        }
    }
}
