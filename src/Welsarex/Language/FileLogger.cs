/*
 * Every static logging method has an empty body, so each call does nothing.
 */
using System;

namespace Welsarex.Language {
    public class FileLogger {

        public static void LogException(Exception ex) { 
        }

        public static void LogToFile(String str) {
        }

        public static void ClearLogFile() {
        }
    }
}
