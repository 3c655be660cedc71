namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    #region ENUM
    public enum eEventIncidence : int
    {
        Invalid               = -1,           // key not known to this program
        //General
        eNormal               = 0,            // normal event
        eFailure              = 1,            // Event during correction
        eLicenseError         = 2,            // Event for license check (frequent repetition in order to shutdown SIGUARD soon)
        eStopComm             = 3,
        eCommStopped          = 4,
        eConfigError          = 5,
        eRestart              = 6,

        //PDP
        ePDP                  = 1000,
        ePDPLimitLow3Violated = 1001,
        ePDPLimitLow2Violated = 1002,
        ePDPLimitLow1Violated = 1003,
        ePDPLimitHigh1Violated= 1004,
        ePDPLimitHigh2Violated= 1005,
        ePDPLimitHigh3Violated= 1006,
        ePDPOutOfService      = 1007,

        //Protocol
        eProt               = 2000,
        eProtCommFail       = 2001,   // stop communication failed, Communication abort
        eProtTimeStampErr   = 2002,   //TimeStamp Error
        eProtSyncFail       = 2003,   //Sync failure
        eProtTimeout        = 2004,   //ICCP Server is in Timeout mode

        ePmuNoSync          = 2113,
        ePmuErr             = 2114,
        ePmuDataInvalid     = 2115,

        //Archive
        eArch                       = 3000,
        eArchCreateRingFolderFailed = 3001,
        eArchCreatePermFolderFailed = 3002,
        eArchCreateNewArchiveFailed = 3003,
        eArchBadConfigured          = 3004,
        eArchCannotAccessRing       = 3005,
        eArchCannotAccessPerm       = 3006,
        eArchBadPermArchList        = 3007,
        eArchNoMappingFound         = 3008,
        eArchCannotWriteMapping     = 3009,
        eArchCannotPrepareRing      = 3010,
        eArchCannotStartThreadArchiving = 3011,
        eArchCannotStartThreadCheckHDD  = 3012,
        eArchDiskFullRing           = 3013,
        eArchDiskFullPerm           = 3014,
        eArchDiskNearlyFullRing     = 3015,
        eArchDiskNearlyFullPerm     = 3016,
        eArchNoInfoAboutHDD         = 3017,

        //ISD
        eISD = 4000,
        eISDStopOnError = 4001,
        eISDError = 4002,
        eISDActualNetworkSplit = 4003,
        eISDPotentialNetworkSplit = 4004,
        eISDPotentialNetworkSubsplit = 4005,
        eISDPotentialNetworkTransition = 4006,

        //PSR
        ePSR = 4200,
        ePSRStopOnError = 4201,
        ePSRError = 4202,
        ePSRActualPowerSwing = 4203,
        ePSRPotentialPowerSwing = 4204,

        //SiGuard Engineer
        eEngineer = 5000,

        //SiGuard UI
        eUI = 6000,

        //Config
        eConfig = 7000,
        eConfigChanged = 7001,

        //PDC
        ePDC = 8000,

        //OPC
        eOPCDA = 9000,

        //ICCP
        eICCP = 10000,
    };

    public enum eEventElement : int
    {
        eNoElem = 0,
        ePDP,
        eISD,
        ePSR,
        eICCP,
        eOPC,
        ePMU,
        ePMUdevice,
        ePDC,

        eChannel,
        eArchive,
        eConfig,
        eSiguardUI,
        eTestClient = 99,
    };

    public enum eEventSubscriptionType : int
    {
        eAlarms,
        eEvents,
        eAlarmsIsd
    }

    public enum eEventTransition : int
    {
        Disappearing,
        Appearing
    }
    #endregion ENUM                 

    // ****************************************************************************
    // used by channel recorder and third party device adapters 
    // widely read
    public interface IxEventData
    {
        long Time { get; }
        eEventIncidence Incidence { get; }
        eEventTransition Transition { get;}
        eEventElement ElementType { get; }
        long ElementId { get; }
        string ElementName { get; set; }
        string Message { get; set; }
        string ComputerName { get; }

        bool Equals(IxEventData data);
        bool EqualElement(IxEventData data);
        bool EqualElementIncidence(IxEventData data);
    };
}
