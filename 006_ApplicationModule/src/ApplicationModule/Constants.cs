/*
 * Declares an internal class, UIExtensionContent, that has no fields, properties or methods, only
 * an empty public constructor, so it holds no state.
 */
namespace Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants
{
    #region Constants - BSPTreeView Application Module

    class UIExtensionContent
    {
        #region Private Fields


        #endregion Private Fields

        #region Constructor

        public UIExtensionContent()
		{ }
        #endregion

        #region Methods

        #endregion
    } // UIExtensionContent

    #endregion
}
