/*
 * Declares writing either an exception or free text to a log.
 */
using System;

namespace PRINELIN.Common.Log
{
    public interface ILog
    {
        void WriteToLog(Exception ex);

        void WriteToLog(string content);
    }
}
