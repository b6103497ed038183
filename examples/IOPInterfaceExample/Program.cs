// Example host for the licensing client: does an application's part. It sets the connection's
// Parameter from its arguments, starts the licence, asks for a permission, reads the licence
// service's catalogue, shows the status dialog and exits, printing each result.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Examples;
using IOPUtils;
using SOLVIVEL.IOPInterface;

namespace IOPInterfaceExample
{
    static class Program
    {
        /// <summary>
        /// The arguments are Name=value pairs for the properties of IOPConnectionParameter
        /// (ServiceUrl, AppID, AppVersion, AppPath, UserLanguage, LocalStateFile, ...), and
        /// Answers=file for a file of answer lines for the dialogs (see DialogAnswerer).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            IOPConnection connection = IOPConnection.Instance;
            // The answerer is created on this STA thread before any call that can show a dialog,
            // so its timer ticks inside those dialogs' message loops. It is disposed only after
            // Exit.
            using (DialogAnswerer answerer = new DialogAnswerer(Console.WriteLine))
            {
                // Each argument is split at its first '=' only, so "AppPath=a=b" sets AppPath to
                // "a=b". An argument without '=', or a name that is not a property, throws here
                // and ends the run.
                foreach (string[] pair in args.Select(a => a.Split(new[] { '=' }, 2)))
                {
                    if (pair[0] == "Answers")
                    {
                        // Only blank lines and lines whose very first character is '#' are
                        // skipped; an indented "#" line is handed to Add. Answers queue in file
                        // order, per dialog class.
                        File.ReadAllLines(pair[1]).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToList().ForEach(answerer.Add);
                        continue;
                    }
                    PropertyInfo property = typeof(IOPConnectionParameter).GetProperty(pair[0]);
                    // Enum properties take the member name. Other types are converted with the
                    // invariant culture, so a number is written as "1.5" whatever the machine's
                    // locale.
                    property.SetValue(connection.Parameter, property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, pair[1])
                        : Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
                }

                // Filled by GetApplicationLink through its ref parameter and read right after that
                // call.
                string url = "";
                // The calls run in this order, and each result is printed before the next starts.
                // An exception in one is printed as its result and does not stop the rest.
                Print("Initialize", () => connection.Initialize());
                Print("HasPermission(OCAD2018)", () => connection.HasPermission(IOPFunctionID.OCAD2018, true));
                Print("GetPermissionType(OCAD2018)", () => connection.GetPermissionType(IOPFunctionID.OCAD2018));
                Print("IncrementFunctionCounter(OCAD2018)", () =>
                {
                    connection.IncrementFunctionCounter(IOPFunctionID.OCAD2018);
                    // After the increment, the counters kept in LocalState are listed as
                    // "FunctionID: Count".
                    return connection.LocalState.FunctionCounters.Items.Select(c => c.FunctionID + ": " + c.Count);
                });
                Print("IsOnline", () => connection.IsOnline);
                Print("TestIOPConnection", () => connection.TestIOPConnection());
                // The null-conditional makes a null list print as "null" instead of throwing.
                Print("GetCountries", () => connection.GetCountries(null)?.Select(c => c.ID + " " + c.Name_ENU));
                Print("GetApplications", () => connection.GetApplications(null)?.Select(a => a.ID + " " + a.Name));
                Print("GetApplicationModules", () => connection.GetApplicationModules(null, connection.Parameter.AppID)?.Select(m => m.ID + " " + m.Name_ENU));
                Print("GetApplicationFunctions", () => connection.GetApplicationFunctions(null, connection.Parameter.AppID)?.Select(f => f.ID + " " + f.Name));
                Print("GetApplicationPriceListURL", () => connection.GetApplicationPriceListURL(null));
                Print("Parameter.PriceListUrl", () => connection.Parameter.PriceListUrl);
                Print("GetApplicationLink(1)", () => connection.GetApplicationLink(1, ref url).Status + " " + url);
                Print("CanActivateSubscription", () => connection.CanActivateSubscription());
                // "closed" is printed only once StatusForm returns, which here needs its dialog to
                // be answered by the answerer.
                Print("StatusForm", () => { connection.StatusForm(); return "closed"; });
                Print("Exit(true)", () => connection.Exit(true));
            }
        }

        /// <summary>
        /// Runs one call and prints it as "call -&gt; value", with an exception's type and message
        /// standing in for the value.
        /// </summary>
        private static void Print(string call, Func<object> result)
        {
            object value;
            try
            {
                value = result();
            }
            catch (Exception ex)
            {
                value = ex.GetType().Name + ": " + ex.Message;
            }
            // Sequences are shown as lists, for example "[1 A, 2 B]". Strings are excluded because
            // they are sequences of characters too.
            if (value is IEnumerable && !(value is string))
            {
                value = "[" + string.Join(", ", ((IEnumerable)value).Cast<object>()) + "]";
            }
            // A null result, such as a skipped null-conditional call, prints as "null".
            Console.WriteLine("{0} -> {1}", call, value ?? "null");
        }
    }
}
