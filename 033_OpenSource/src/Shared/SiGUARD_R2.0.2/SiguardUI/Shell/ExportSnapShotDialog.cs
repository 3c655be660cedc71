/*
 * Snapshot export name dialog on SnapShotNameDialog. SnapShotName reads and writes the base
 * dialog's EnteredName. The presenter is created new by ObjectBuilder when the dialog is built,
 * and through its setter it becomes the dialog's owner, input check and handler of view ready,
 * close, OK and abort.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Asks for the name the data between the locators is exported under as a snapshot.
    /// </summary>
    [SmartPart]
    public class ExportSnapShotDialog : SnapShotNameDialog, IExportSnapShotDialog
    {
        public ExportSnapShotDialog()
        {
            NameLabel = "Snapshot name:";
        }

        public string SnapShotName
        {
            get { return EnteredName; }
            set { EnteredName = value; }
        }

        [CreateNew]
        public ExportSnapShotDialogPresenter Presenter
        {
            set
            {
                ExportSnapShotDialogPresenter presenter = value;
                presenter.View = this;
                // The presenter's OnValidataInput decides through CanAccept whether the entered
                // name is accepted.
                CanAccept = presenter.OnValidataInput;
                SetPresenter(presenter, presenter.OnViewReady, presenter.OnCloseView, presenter.OnOk, presenter.OnAbort);
            }
        }
    }
}
