/*
 * A snapshot list view wired to its container-created presenter, like the delete view, with the
 * presenter handling load, close, OK and Cancel.
 */
using System;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Lists the snapshots and loads the one chosen.
    /// </summary>
    [SmartPart]
    public class ImportSnapShotDialog : SnapShotListDialog, IImportSnapShotDialog
    {
        [CreateNew]
        public ImportSnapShotDialogPresenter Presenter
        {
            set
            {
                ImportSnapShotDialogPresenter presenter = value;
                presenter.View = this;
                // The import presenter's OK and abort methods take a sender and arguments, so they
                // are wrapped in parameterless delegates that pass this view and empty arguments.
                SetPresenter(presenter, presenter.OnViewReady, presenter.OnCloseView,
                    delegate { presenter.OnOk(this, EventArgs.Empty); }, delegate { presenter.OnAbort(this, EventArgs.Empty); });
            }
        }
    }
}
