/*
 * Writes INFO and ERROR lines to the console, each stamped with the current time. The overload
 * that takes a format formats the text and then calls the plain one.
 */
using System;

namespace TWS_Logger
{
    public class CLogger
    {
        public static void Info(string text)
        {
            Console.WriteLine("{0:u} INFO {1}", DateTime.Now, text);
        }

        public static void Info(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        public static void Error(Exception exception)
        {
            Console.WriteLine("{0:u} ERROR {1}", DateTime.Now, exception);
        }
    }
}
