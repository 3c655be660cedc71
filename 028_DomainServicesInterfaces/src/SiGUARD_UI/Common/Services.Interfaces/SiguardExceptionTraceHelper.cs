/*
 * Writes the method name, the exception message and the stack trace as three
 * System.Diagnostics.Trace lines, which go to the configured trace listeners.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
  public static class SiguardExceptionTraceHelper
  {
    public static void TraceEx(string Method, Exception ex)
    {
      Trace.WriteLine("Exception occoured in '"+Method+"'");
      Trace.WriteLine("Exception Message: '"+ex.Message+"'");
      Trace.WriteLine("Exception Stack; '"+ex.StackTrace+"'");
    }
  }
}
