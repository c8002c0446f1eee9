/*
 * Appends each exception, with a local timestamp and its full text including the stack trace, to
 * Errors.log beside the executable.
 */
using System;
using System.IO;

namespace DORTATEC
{
    /// <summary>
    /// 错误日志：写入程序目录下的Errors.log
    /// </summary>
    public static class ErrorsAccess
    {
        public static void Write(Exception ex)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Errors.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
    }
}
