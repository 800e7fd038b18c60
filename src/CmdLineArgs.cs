/*
 * Parses the process command line once, on the first query, into a static map from argument name
 * to value, then answers presence and typed lookups from that map. Each argument loses its leading
 * '-' characters and is split at '='. A bare name maps to null, and a name=value pair maps to its
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaltaRix {
    public static class CmdLineArgs {
        private static readonly char[] prefixes = {'-'};
        private static readonly char[] separators = {'='};
        private static readonly Dictionary<string, string> args = new Dictionary<string, string>();
        private static bool parsed;

        private static void Parse() {
            foreach (var arg in Environment.GetCommandLineArgs()) {
                // For "--speed=2.5" this gives ["speed", "2.5"]; the executable path that
                // GetCommandLineArgs lists first is stored as a bare key too.
                var parts = arg.TrimStart(prefixes).Split(separators);

                switch (parts.Length) {
                    case 0:
                        continue;
                    case 1:
                        // A repeated key takes the later value.
                        args[parts[0]] = null;
                        continue;
                    case 2:
                        break;
                    // Text with more than one '=', such as "k=a=b", splits into three or more
                    // parts and is skipped.
                    default:
                        continue;
                }

                args[parts[0]] = parts[1];
            }

            parsed = true;
        }

        public static bool Has(string name) {
            if (!parsed) {
                Parse();
            }

            return args.ContainsKey(name);
        }

        public static int GetInt(string name) {
            if (!parsed) {
                Parse();
            }

            // An absent key or "x=" gives 0, and int.Parse uses the current culture and throws on
            // text such as "x=abc".
            return args.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? int.Parse(value) : 0;
        }

        public static float GetFloat(string name) {
            if (!parsed) {
                Parse();
            }

            // '.' is the decimal separator whatever the current culture.
            return args.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0f;
        }

        public static string GetString(string name) {
            if (!parsed) {
                Parse();
            }

            return args.TryGetValue(name, out var value) && !string.IsNullOrEmpty(value) ? value : null;
        }
    }
}
