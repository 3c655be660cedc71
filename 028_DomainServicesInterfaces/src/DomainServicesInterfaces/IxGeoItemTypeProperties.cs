/*
 * Describes one geo item type. Its ids, names, texts, images and style names are read-only, while
 * LevelOfDetail and GeometryProperties can be replaced. IxGeoItemModel.CreateNode takes one of
 * these, together with GPS data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoItemTypeProperties
    public interface IxGeoItemTypeProperties
    {
        #region Properties

        //##ModelId=44BE2570039F
        String Id
        {
            get;
        }

        String GeometryType
        {
            get;
        }

        String Name
        {
            get;
        }

        //##ModelId=44BE25A40201
        String Snippet
        {
            get;
        }

        //##ModelId=44BE25B401EF
        String Description
        {
            get;
        }

        String ToolTip
        {
            get;
        }

        String HelpString
        {
            get;
        }

        ImageList Images
        {
            get;
        }

        //##ModelId=44BE2619016F
        IxLevelOfDetail LevelOfDetail
        {
            get;
            set;
        }

        /// <summary>
        /// A concrete Dictionary, not the IDictionary used by IxGeoItemProperties. A value taken
        /// from an item must be copied into a new Dictionary before it can be assigned here.
        /// </summary>
        Dictionary<String, String> GeometryProperties
        {
            get;
            set;
        }

        //##ModelId=44D635D0019F
        IEnumerable<String> StyleNames
        {
            get;
        }
        #endregion
    }
    #endregion
}
