// Example host for ISHelper: does an installer's part. It creates one ISHelper.Helper for the
// whole run and calls the methods of its COM contract IHelper one by one, by name, from a script.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Examples;
using ISHelper;

namespace ISHelperExample
{
    static class Program
    {
        /// <summary>
        /// The script (a file, or standard input) holds one call a line: the method name and its
        /// arguments, separated by blanks; "..." holds an argument with blanks, "" an empty one.
        /// A line "answer FormClass: steps" tells how to answer a dialog (see DialogAnswerer);
        /// lines starting with # are skipped.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            IHelper helper = (IHelper)Activator.CreateInstance(Type.GetType("ISHelper.Helper, ISHelper", true));
            using (DialogAnswerer answerer = new DialogAnswerer(Console.WriteLine))
            using (TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            {
                string line;
                while ((line = script.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.StartsWith("answer "))
                    {
                        answerer.Add(line.Substring(7));
                    }
                    else if (line.Length > 0 && !line.StartsWith("#"))
                    {
                        Console.WriteLine("{0} -> {1}", line, Call(helper, line));
                    }
                }
            }
            ((IDisposable)helper).Dispose();
        }

        private static object Call(IHelper helper, string line)
        {
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            MethodInfo method = typeof(IHelper).GetMethod(words[0]);
            if (method == null)
            {
                return "no such method in IHelper";
            }
            object[] arguments = method.GetParameters()
                .Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            object result = method.Invoke(helper, arguments);
            return method.ReturnType == typeof(void) ? "done" : result;
        }
    }
}
