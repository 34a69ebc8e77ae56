/*
 * Checks a name against a fixed list of four assembly names using exact, case-sensitive
 * comparison.
 */
using System.Collections.Generic;

namespace CalteRex
{
    class Utility
    {
        static List<string> _assemeblyQUAMERA = new List<string>(new string[] { "CalteRex", "ClassLibrary1","QUAMERADotNet","QRCODE" });
        public static bool IsAssemblyQUAMERA(string name)
        {
            return _assemeblyQUAMERA.Exists(a => a == name);
        }

       

    }
}
