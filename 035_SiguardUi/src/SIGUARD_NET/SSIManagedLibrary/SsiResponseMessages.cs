/*
 * Defines the numeric message types of SSI responses as long constants and turns a type number
 * into a readable label for debug output. The constants serve as the case labels in DebugString,
 * so each value must stay distinct and constant.
 */
using System;
using System.Xml.Serialization;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class holds internal messages SIGUARD@WORK Detail functionality
    /// </summary>
    public class SsiResponseMessageTypes
    {
        /// <summary>
        /// The values run from 0 to 10 with no gaps; they are const so that the switch below can
        /// use them as case labels.
        /// </summary>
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

        /// <summary>
        /// Builds the label by switching on MessageType. The order of the cases has no effect
        /// because each one ends in break. For example, 5 gives "MessageType: RequestFinished".
        /// </summary>
        public static string DebugString(long MessageType)
        {
            string result = "";
            switch (MessageType)
            {
                case SsiResponseMessageTypes.mtRequestFinished:
                    {
                        result = "MessageType: RequestFinished";
                        break;
                    }
                case SsiResponseMessageTypes.mtConnected:
                    {
                        result = "MessageType: Connected";
                        break;
                    }
                case SsiResponseMessageTypes.mtDisconnected:
                    {
                        result = "MessageType: Disconnected";
                        break;
                    }
                case SsiResponseMessageTypes.mtCheckLicense:
                    {
                        result = "MessageType: CheckLicense";
                        break;
                    }
                case SsiResponseMessageTypes.mtInvalidLicense:
                    {
                        result = "MessageType: InvalidLicense";
                        break;
                    }
                case SsiResponseMessageTypes.mtNotConfigured:
                    {
                        result = "MessageType: NotConfigured";
                        break;
                    }
                case SsiResponseMessageTypes.mtBadConfigured:
                    {
                        result = "MessageType: BadConfigured";
                        break;
                    }
                case SsiResponseMessageTypes.mtReqCycle:
                    {
                        result = "MessageType: ReqCycle";
                        break;
                    }
                case SsiResponseMessageTypes.mtError:
                    {
                        result = "MessageType: Error";
                        break;
                    }
                case SsiResponseMessageTypes.mtInit:
                    {
                        result = "MessageType: Init";
                        break;
                    }
                // Any number without a case, such as -1 or 11, gets this text instead of an
                // exception, so the method does not throw for unknown input.
                default:
                    {
                        result = "MessageType: Illegal Message Type";
                        break;
                    }
            }
            // The result is never empty, because every branch, including default, assigns a label.
            return result;
        }
    }
}
