using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    /// <summary>
    /// Unlike IxGeoItemProperties, the information members here have only getters. LevelOfDetail
    /// and GeometryProperties alone can be assigned, and GeometryProperties is a concrete
    /// Dictionary.
    /// </summary>
    public interface IxGeoItemTypeProperties
    {
        //---
        //--- Information
        //---
        String Id { get; }
        String GeometryType { get; }

        //returns the Icon!!! NOT jpeg Url
        String Name { get; }

        //---
        //--- Geometry informations
        //---
        String Snippet { get; }
        String Description { get; }
        String ToolTip { get; }
        String HelpString { get; }

        ImageList Images { get; }

        ///
        /// <list type="list"> 
        /// <item>Needs to be a LIST, because it is a multi type property item (WorkInProgress item). lazy vs. eager approach!</item>
        ///<item>Have to be Read/Write, because of notification of changes! 'fix'!</item>
        ///</list>
        IxLevelOfDetail LevelOfDetail { get; set; }

        ///
        /// <list type="list"> 
        /// <item>Needs to be a LIST, because it is a multi type property item</item>
        ///<item>Have to be Read/Write, because of notification of changes! 'fix'!</item>
        ///</list>
        Dictionary<String, String> GeometryProperties { get; set; }

        //---
        //--- Style
        //---
        IEnumerable<String> StyleNames { get; }

    }
}
