/*
 * Dumps the printing policy settings to the console. With no argument it uses the static instance
 * set up by PrintingAccessors.Initialize(true). A GUID argument selects that session key, and any
 * other argument is parsed as an integer session id. Each property marked with
 * PolicySettingAttribute is then printed through reflection.
 */
namespace Obrotro.GroupPolicy.Examples
{
    using Obrotro.GroupPolicy.Accessors;
    using Obrotro.GroupPolicy.GpfxObjects;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class Program
    {
        public static void Main(string[] args)
        {
            PrintingAccessors settings;
            Guid sessionKey;

            if (args.Length == 0)
            {
                PrintingAccessors.Initialize(true);
                settings = PrintingAccessors.Settings;
            }
            else if (Guid.TryParse(args[0], out sessionKey))
            {
                settings = new PrintingAccessors(sessionKey);
            }
            else
            {
                // int.Parse throws FormatException when the argument is neither a GUID nor a
                // number, so a bad argument ends the program before anything is printed.
                settings = new PrintingAccessors(int.Parse(args[0]));
            }

            foreach (var property in typeof(PrintingAccessors).GetProperties())
            {
                if (property.IsDefined(typeof(PolicySettingAttribute)))
                {
                    var value = property.GetValue(settings);
                    // A string is an IEnumerable<char>, not an IEnumerable<string>, so string
                    // values print as they are and only multi-string values such as string arrays
                    // are joined with ";".
                    var list = value as IEnumerable<string>;
                    Console.WriteLine("{0} = {1}", property.Name, list == null ? value : string.Join(";", list));
                }
            }
        }
    }
}
