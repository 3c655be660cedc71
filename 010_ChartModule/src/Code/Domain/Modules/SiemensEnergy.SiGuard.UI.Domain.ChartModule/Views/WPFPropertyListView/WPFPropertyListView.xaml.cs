/*
 * Hosts the WPF property list control. ObjectBuilder injects a new presenter, whose setter links
 * the presenter back to this control as its view, and a UI element adapter. The presenter's
 * OnViewReady is called from the WPF Loaded event rather than at construction. Disposal disposes
 * the presenter, disposes the Windows Forms control that the adapter wraps around this element,
 * and clears both references.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WPF;
using Microsoft.Practices.ObjectBuilder;
using UserControl = System.Windows.Controls.UserControl;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {
    /// <summary>
    /// Interaction logic for WPFPropertyListView.xaml
    /// </summary>
    [SmartPart]
    public partial class WPFPropertyListView : UserControl, IWPFPropertyListView, IDisposable {
        private WPFPropertyListViewPresenter _presenter;
        private IWPFUIElementAdapter _WPFUIElementAdapter;

        public WPFPropertyListView() {
            InitializeComponent();
            //Fuer Expander-Events und Binding! Loaded-Event statt OnViewReady!
            Loaded+=OnLoad;
        }

        /// <summary>
        /// WPF can raise Loaded again when the control is re-added to a tree, so OnViewReady may
        /// run more than once. The presenter must already be injected at that point.
        /// </summary>
        public void OnLoad(object sender, RoutedEventArgs e) {
            _presenter.OnViewReady();
        }

        #region Presenter Reference
        [CreateNew]
        public WPFPropertyListViewPresenter Presenter {
            set {
                _presenter = value;
                _presenter.View = this;
            }
        }
        #endregion

        #region UI Elements
        [ServiceDependency]
        public IWPFUIElementAdapter WPFUIElementAdapter {
            get { return _WPFUIElementAdapter; }
            set { _WPFUIElementAdapter = value; }
        }
        #endregion

        #region IDisposable Pattern Implementation
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        ~WPFPropertyListView() {
            Dispose(false);
        }

        private bool _isDisposing;
        
        /// <summary>
        /// Derived from both references being null, so a control whose presenter and adapter were
        /// never injected already counts as disposed, and Dispose then does nothing.
        /// </summary>
        public bool Disposed {
            get { return _presenter == null && _WPFUIElementAdapter == null; }
        }

        public bool Disposing {
            get { return _isDisposing; }
        }

        protected virtual void Dispose(bool disposing) {
            if (!Disposed && !_isDisposing) {
                // The flag is never reset, so a second Dispose call or the finalizer skips
                // everything. The finalizer path, with disposing false, only sets this flag and
                // releases nothing.
                _isDisposing = true;

                if (disposing) {
                    if (_presenter != null) {
                        _presenter.Dispose();
                        _presenter = null;
                    }
                    if (_WPFUIElementAdapter != null) {
                        // Wrap yields a Windows Forms control for this element, which is disposed
                        // here unless it is already disposing.
                        System.Windows.Forms.Control control = _WPFUIElementAdapter.Wrap(this);
                        if (!control.Disposing) {
                            control.Dispose();
                        }
                        _WPFUIElementAdapter = null;
                    }

                }
            }
        }
        #endregion

    }

}
