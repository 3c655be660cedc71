/*
 * A snapshot list view whose presenter is created by the container. The Presenter setter hands the
 * presenter's methods to the base dialog as its load, close, OK and Cancel actions.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Lists the snapshots and deletes the one chosen.
    /// </summary>
    [SmartPart]
    public class DeleteSnapShotDialog : SnapShotListDialog, IDeleteSnapShotDialog
    {
        [CreateNew]
        public DeleteSnapShotDialogPresenter Presenter
        {
            set
            {
                DeleteSnapShotDialogPresenter presenter = value;
                presenter.View = this;
                // This must run before the control loads, because SnapShotDialog.OnLoad calls the
                // ready action.
                SetPresenter(presenter, presenter.OnViewReady, presenter.OnCloseView, presenter.OnOk, presenter.OnAbort);
            }
        }
    }
}
