/*
 * Receiver for trace updates, given either as a string-to-string dictionary or as a list of
 * message strings.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxTraceCallback

    public interface IxTraceCallback
    {
        #region Methods

        //##ModelId=476BFC150392
        void UpdateTrace(Dictionary<string, string> dic);

        void UpdateTrace(List<string> messaged);
        #endregion
    }

    #endregion
}
