/*
 * Backs policy properties with registry values under HKLM\SOFTWARE\Policies\Obrotro\GroupPolicy. A
 * derived class sets the session, locking and caching options, then calls Init, which fixes the
 * session string and optionally reads every setting up front. Property getters call FindSetting,
 * which takes the value from the preloaded dictionary or reads it from the registry, optionally
 * under a machine-wide named mutex. It then converts the value to the property's type.
 */
namespace Obrotro.GroupPolicy.Accessors
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public enum CacheSetting
    {
        None = 0,
        Preload = 1
    }

    public enum LockSetting
    {
        None = 0,
        Lock = 1
    }

    public abstract class PolicySettingsBase
    {
        private const string RootKey = @"SOFTWARE\Policies\Obrotro\GroupPolicy";
        private const string MutexName = @"Global\Obrotro.GroupPolicy";

        private string session;
        private Dictionary<string, object> preloaded;

        protected int? ExplicitSession { get; set; }

        protected Guid? ExplicitSessionKey { get; set; }

        protected LockSetting Locking { get; set; }

        protected CacheSetting Caching { get; set; }

        protected void Init()
        {
            // The GUID key wins over the numeric id and is formatted with braces, e.g. "{…}".
            // Otherwise the explicit id or the current process session id, e.g. 3, gives "3", and
            // that string becomes part of connect-phase paths.
            session = ExplicitSessionKey.HasValue
                ? ExplicitSessionKey.Value.ToString("B")
                : (ExplicitSession ?? Process.GetCurrentProcess().SessionId).ToString(CultureInfo.InvariantCulture);

            if (Caching == CacheSetting.Preload)
            {
                // Every attributed property is read inside one mutex hold and keyed by property
                // name. Later registry changes are not seen by this instance.
                preloaded = Locked(() => GetType().GetProperties()
                    .Where(property => property.IsDefined(typeof(PolicySettingAttribute)))
                    .ToDictionary(property => property.Name, property => Read(property.GetCustomAttribute<PolicySettingAttribute>())));
            }
        }

        /// <summary>
        /// name defaults to the calling property's name, so it must be a property that carries
        /// PolicySettingAttribute; with preloading, an unknown name fails the dictionary lookup.
        /// </summary>
        protected T FindSetting<T>([CallerMemberName] string name = null)
        {
            var value = preloaded != null
                ? preloaded[name]
                : Locked(() => Read(GetType().GetProperty(name).GetCustomAttribute<PolicySettingAttribute>()));

            if (value is T)
            {
                return (T)value;
            }

            // Integer registry values such as DWORDs become enum members here, because a direct
            // cast from a boxed int to an enum type would fail.
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), value);
            }

            // Covers the remaining conversions, e.g. DWORD 1 to bool true or the string "8081" to
            // int 8081.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        private object Read(PolicySettingAttribute setting)
        {
            // For a Path of "PrintingPolicies", start gives RootKey\PrintingPolicies, and connect
            // in session 3 gives RootKey\Sessions\3\PrintingPolicies.
            var path = setting.Phase == Phase.start
                ? RootKey + @"\" + setting.Path
                : RootKey + @"\Sessions\" + session + @"\" + setting.Path;

            using (var key = Registry.LocalMachine.OpenSubKey(path))
            {
                // A missing key yields SecureDefault, while an existing key without the named
                // value yields Default.
                return key == null ? setting.SecureDefault : key.GetValue(setting.Value, setting.Default);
            }
        }

        private T Locked<T>(Func<T> read)
        {
            if (Locking != LockSetting.Lock)
            {
                return read();
            }

            // The Global\ name shares the mutex across sessions. WaitOne has no timeout, and the
            // finally releases the mutex even when the read throws.
            using (var mutex = new Mutex(false, MutexName))
            {
                mutex.WaitOne();
                try
                {
                    return read();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
