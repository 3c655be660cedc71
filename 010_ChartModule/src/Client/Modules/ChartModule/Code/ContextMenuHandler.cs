using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    /// <summary>
    /// Handles the Ids for the individual context menu entrys of chart frame.
    /// </summary>
    public class ContextMenuHandler
    {
        /// <summary>
        /// The first id of the Context menu entrys for a chart frame.
        /// </summary>
        const short _startId = 2001;
        /// <summary>
        /// The last id of the Context menu entrys for a chart frame.
        /// </summary>
        const short _endId = 3700;
        /// <summary>
        /// this list contains the ids which are used.
        /// </summary>
        List<short> _menuIds = new List<short>();

        /// <summary>
        /// Initializes a new ContextMenuHander Instance
        /// </summary>
        public ContextMenuHandler()
        {

        }
        /// <summary>
        /// Searches for an unused id and add it to the used list of Ids.
        /// </summary>
        /// <returns>An unused Id for a chart frame contextmenu entry.</returns>
        public short GetMenuId()
        {
            bool inList;
            // Scans from the low end, so the smallest free id is handed out first. A freed id is
            // reused before any higher one.
            for (short i = _startId; i <= _endId; i++)
            {
                inList = false;
                foreach (short j in _menuIds)
	            {		 
                    if (i == j)
                    {
                        inList = true;
                        break;
                    }
	            }
                if (!inList)
                {
                    _menuIds.Add(i);
                    return i;
                }
            }
            // 0 lies outside 2001..3700, so callers can tell that all 1700 ids are in use.
            return 0;
        }

        /// <summary>
        /// Removes the Id from the list of Ids and therefore declares it as avialable again.
        /// </summary>
        /// <param name="id">The Id to remove</param>
        /// <returns>True if the Id was in use and has been removed.</returns>
        public bool RemoveMenuId(short id)
        {
            // GetMenuId never stores an id twice, so removing one entry fully frees the id.
            if (_menuIds.Contains(id))
            {
                _menuIds.Remove(id);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
