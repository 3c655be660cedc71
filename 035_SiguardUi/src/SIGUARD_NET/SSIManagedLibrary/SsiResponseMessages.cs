using System;
using System.Xml.Serialization;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class holds internal messages SIGUARD@WORK Detail functionality
    /// </summary>
    public class SsiResponseMessageTypes
    {
        public const long mtInit = 0;
        public const long mtConnected = 1;
        public const long mtCheckLicense = 2;
        public const long mtDisconnected = 3;
        public const long mtError = 4;
        public const long mtRequestFinished = 5;
        public const long mtInvalidLicense = 6;
        public const long mtNotConfigured = 7;
        public const long mtBadConfigured = 8;
        public const long mtReqCycle = 9;
        public const long mtRestart = 10;

        public static string DebugString(long MessageType)
        {
            string Due = "";
            switch (MessageType)
            {
                case SsiResponseMessageTypes.mtRequestFinished:
                    {
                        Due = "MessageType: RequestFinished";
                        break;
                    }
                case SsiResponseMessageTypes.mtConnected:
                    {
                        Due = "MessageType: Connected";
                        break;
                    }
                case SsiResponseMessageTypes.mtDisconnected:
                    {
                        Due = "MessageType: Disconnected";
                        break;
                    }
                case SsiResponseMessageTypes.mtCheckLicense:
                    {
                        Due = "MessageType: CheckLicense";
                        break;
                    }
                case SsiResponseMessageTypes.mtInvalidLicense:
                    {
                        Due = "MessageType: InvalidLicense";
                        break;
                    }
                case SsiResponseMessageTypes.mtNotConfigured:
                    {
                        Due = "MessageType: NotConfigured";
                        break;
                    }
                case SsiResponseMessageTypes.mtBadConfigured:
                    {
                        Due = "MessageType: BadConfigured";
                        break;
                    }
                case SsiResponseMessageTypes.mtReqCycle:
                    {
                        Due = "MessageType: ReqCycle";
                        break;
                    }
                case SsiResponseMessageTypes.mtError:
                    {
                        Due = "MessageType: Error";
                        break;
                    }
                case SsiResponseMessageTypes.mtInit:
                    {
                        Due = "MessageType: Init";
                        break;
                    }
                default:
                    {
                        Due = "MessageType: Illegal Message Type";
                        break;
                    }
            }
            return Due;
        }
    }
}
