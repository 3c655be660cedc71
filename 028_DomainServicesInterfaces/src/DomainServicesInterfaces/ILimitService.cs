/*
 * Contract for managing measurement limits, both table limits and curve limits. Callers register
 * delegates through the callback methods and later receive data through them. Other methods push
 * limit data in, such as SetNewTableLimit and the UpdateLimitValues methods, or read it back, such
 * as GetLimitData and CurveLimitList. The Launched and Closed methods for the curve limit view and
 * the limit editor each pair with a read-only Enabled flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#region using Siemens Energy

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface ILimitService

    //##ModelId=4A07F3870271
    public interface ILimitService
    {
        #region Methods
        //##ModelId=4A143F5F0090
        List<LimitTable> GetLimitData(int selectedMeasurements);

        //##ModelId=4A13623C0019
        Color SetNewTableLimit(NewLimitData limitData);

        //##ModelId=4A138E560161
        void GetMeasurementLimit(long MeasurementID);

        //##ModelId=4A1426B903A9
        ILimits FinishLimitValuesForClassC(long MeasurementID);

        //##ModelId=4A150FB000A0
        void SetMeasurementClass(long MeasurementID, eChannelDataClass measClass);

        //##ModelId=4A150FD90003
        eChannelDataClass GetMeasurementClass(long MeasurementID);

        //##ModelId=4A1510D00321
        void RemoveMeasurementClass(long MeasurementID);

        //##ModelId=4A190212031C
        void UpdateLimitValuesChartService(List<NewLimitData> limitDataList);

        //##ModelId=4A190237001D
        void UpdateLimitValuesDPService(NewLimitData limitData);

        //##ModelId=4A297A480108
        void UpdateLimitTable(Control smartPart);

        void SaveCurveLimitValues();

        void FinishLimitValues();

        void ClearAllTableLimitValues();

        bool CheckTableLimitValues();

        /// <summary>
        /// Takes the same Int64 measurement id as RemoveTableLimCallback, which a listener
        /// registers through RemoveTableLimitCallback.
        /// </summary>
        void RemoveTableLimitEntry(Int64 measId);
        #endregion

        #region Properties
        //##ModelId=4A1435890223
        List<LimitTable> CurveLimitList
        {
            // CurveLimitList has a setter, so a caller can replace the whole list as well as read
            // it.
            get;
            set;
        }

        Boolean CheckSelectedMeasurementList
        {
            get;
        }
        #endregion

        #region Callbacks
        //##ModelId=4A14B9F70232
        void SetCurveLimitCallback(SetCurveLimCallback fn);

        //##ModelId=4A14481700F3
        void ChangeCurveLimitCallback(ChangeCurveLimCallback fn);

        //##ModelId=4A1571180148
        void SetTableLimitCallback(SetTableLimCallback fn);
        
        //##ModelId=4A158E6B036D
        void ChangeTableLimitCallback(ChangeTableLimCallback fn);

        //##ModelId=4A18D5EE0115
        void GetTableLimitCallback(GetTableLimCallback fn);

        //##ModelId=4A216F1D0148
        void ClearTableLimitCallback(ClearTableLimCallback fn);

        //##ModelId=4A216F300253
        void ClearAllTableLimitCallback(ClearAllTableLimCallback fn);

        void UpdateTableLimitCallback(UpdateTableLimCallback fn);

        void RemoveTableLimitCallback(RemoveTableLimCallback fn);

        void SetLimitChangedCallback(SetLimChangedCallback fn);

        /// <summary>
        /// CurveLimitViewLaunched and CurveLimitViewClosed form a pair with the read-only
        /// CurveLimitViewEnabled flag below.
        /// </summary>
        void CurveLimitViewLaunched();

        void CurveLimitViewClosed();

        Boolean CurveLimitViewEnabled
        {
            get;
        }

        /// <summary>
        /// LimitEditorLaunched and LimitEditorClosed pair the same way with LimitEditorEnabled.
        /// </summary>
        void LimitEditorLaunched();

        void LimitEditorClosed();

        Boolean LimitEditorEnabled
        {
            get;
        }

        /// <summary>
        /// CellEdit and LimitChanged take a flag directly rather than a delegate. LimitChanged
        /// carries the same bool that a SetLimChangedCallback receives.
        /// </summary>
        void CellEdit(bool state);

        void LimitChanged(Boolean changed);
        #endregion
    }

    #endregion
}
