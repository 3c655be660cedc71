using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces {
	/// <summary>
	/// IMapController is used to integrate Google Earth into SSTEngineer applications, to use it you must have installed Google Earth on your computer (only Terravision 5.0 not tested so far)
	/// </summary>
	public interface IMapController {
    /// <summary>
    /// Loads Google Earth into SiguardEngineer.
    /// </summary>
    /// <returns></returns>
		bool LoadGoogleEarth();
    /// <summary>
    /// Returns of Google Earth is Loaded.
    /// </summary>
    /// <returns></returns>
		bool GoogleEarthReady();
    /// <summary>
    /// Put Google Earth into a Windows Handle.
    /// </summary>
    /// <param name="HandlePointer"></param>
    /// <returns></returns>
		bool PutGoogleEarthIntoHandle(int HandlePointer);
    /// <summary>
    /// Zoom in.
    /// </summary>
		void ZoomIn();
    /// <summary>
    /// Zoom out.
    /// </summary>
		void ZoomOut();
    /// <summary>
    /// Zooms to the given Substation with the corresponding ID.
    /// </summary>
    /// <param name="Element"></param>
		void ZoomToElement(int Element);
    /// <summary>
    /// Zooms to the given list of elements.
    /// </summary>
    /// <param name="Elements"></param>
		void ZoomToElement(IEnumerable<int> Elements);
    /// <summary>
    /// Zooms to the given camera position. Note: mostly different from the substation position.
    /// </summary>
    /// <param name="Element"></param>
		void ZoomToCamPos(int Element);
    /// <summary>
    /// Use this function to select Elements from the Environment. Has to be called after Encasing google earth in a handle.
    /// </summary>
    /// <param name="x">The x point in the owner handle, where the tool should select.</param>
    /// <param name="y">The y point in the owner handle, where the tool should select.</param>
    void Select(int x, int y);
    /// <summary>
    /// Sectionbased Select function. Use this to select with rectangle selection.
    /// </summary>
    /// <param name="x">X Begin Point</param>
    /// <param name="y">Y Begin Point</param>
    /// <param name="x2">X End Point</param>
    /// <param name="y2">Y End Point</param>
    void Select(int x, int y, int x2, int y2);
  }
}
