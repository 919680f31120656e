/*
 * Tests PrintingAccessors against the real HKLM registry. Each test writes policy values under the
 * policy root and records the keys it created, and Dispose deletes those keys after the test. The
 * tests cover one-time initialization, numeric and GUID sessions, per-kind conversion and
 * defaults, preload versus uncached reads, and waiting on the shared mutex.
 */
namespace Obrotro.GroupPolicy.Tests
{
    using Microsoft.Win32;
    using Obrotro.GroupPolicy.Accessors;
    using Obrotro.GroupPolicy.GpfxObjects;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using Xunit;

    public class PrintingAccessorsTests : IDisposable
    {
        private const string RootKey = @"SOFTWARE\Policies\Obrotro\GroupPolicy";

        /// <summary>
        /// Matches the string Init builds when no explicit session is given.
        /// </summary>
        private static readonly string CurrentSession = Process.GetCurrentProcess().SessionId.ToString();

        private readonly List<string> written = new List<string>();

        public void Dispose()
        {
            foreach (var key in written)
            {
                // With false, a key that is already gone or listed twice does not throw.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void InitializeReadsCurrentSessionAndMachineOnce()
        {
            Write(CurrentSession, "DefaultClientPrinter", "Office");
            // A null session writes the machine-wide key, so this test checks that both start and
            // connect phases are read.
            Write(null, "UpsHttpPort", "8081");

            PrintingAccessors.Initialize();

            Assert.Equal("Office", PrintingAccessors.Settings.DefaultClientPrinter);
            Assert.Equal(8081, PrintingAccessors.Settings.UpsHttpPort);
            // The test expects a second Initialize call to be rejected.
            Assert.Throws<InvalidOperationException>(() => PrintingAccessors.Initialize(true));
        }

        [Fact]
        public void SessionIdReadsEachKindAndDefaults()
        {
            // SetValue picks the registry kind from the CLR type: a string array becomes a
            // multi-string, an int a DWORD and a string a string value.
            Write("900001", "PrinterAssignments", new[] { "a", "b" });
            Write("900001", "UPDUsage", (int)UPDUsageEnum.UPDOnly);
            Write("900001", "AutoCreatePDFPrinter", 1);
            Write("900001", "DefaultClientPrinter", "Office");
            Write("900001", "UPClientOutputBandwidthLimit", 512);

            var settings = new PrintingAccessors(900001);
            var other = new PrintingAccessors(900002);

            Assert.Equal(new[] { "a", "b" }, settings.PrinterAssignments);
            Assert.Equal(UPDUsageEnum.UPDOnly, settings.UPDUsage);
            Assert.True(settings.AutoCreatePDFPrinter);
            Assert.Equal("Office", settings.DefaultClientPrinter);
            // Written under UPClientOutputBandwidthLimit but read through
            // UpsPrintStreamInputBandwidthLimit, so the lookup uses the attribute's Value, not the
            // property name.
            Assert.Equal(512, settings.UpsPrintStreamInputBandwidthLimit);
            // These two values were never written, so the expectations come from the fallbacks.
            Assert.True(settings.AllowInboxDriverAutoInstall);
            Assert.Equal("EMF;XPS;PCL5c;PCL4;PS;PDF", settings.UPDDriverPreference);
            // Nothing is written for session 900002, so these expectations reflect the fallbacks
            // for a missing key.
            Assert.Empty(other.PrinterAssignments);
            Assert.Equal("ClientDefault", other.DefaultClientPrinter);
        }

        [Fact]
        public void SessionKeyReadsThatSession()
        {
            var sessionKey = Guid.NewGuid();
            // Uses the same "B" format Init uses for session keys.
            Write(sessionKey.ToString("B"), "DefaultClientPrinter", "Office");

            Assert.Equal("Office", new PrintingAccessors(sessionKey).DefaultClientPrinter);
        }

        [Fact]
        public void PreloadKeepsValuesAndNoneRereads()
        {
            Write(CurrentSession, "DefaultClientPrinter", "Office");
            var preloaded = new PrintingAccessors(LockSetting.None, CacheSetting.Preload);
            var uncached = new PrintingAccessors(LockSetting.None, CacheSetting.None);

            // Changes the value after both instances exist: the preloaded one keeps its snapshot,
            // and the uncached one reads the new value.
            Write(CurrentSession, "DefaultClientPrinter", "Lab");

            Assert.Equal("Office", preloaded.DefaultClientPrinter);
            Assert.Equal("Lab", uncached.DefaultClientPrinter);
        }

        [Fact]
        public async Task LockWaitsForPolicyMutex()
        {
            Write(CurrentSession, "DefaultClientPrinter", "Office");
            var settings = new PrintingAccessors(LockSetting.Lock, CacheSetting.None);
            var held = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            // A dedicated thread holds the mutex because a mutex must be released by the thread
            // that acquired it.
            var holder = new Thread(() =>
            {
                using (var mutex = new Mutex(false, @"Global\Obrotro.GroupPolicy"))
                {
                    mutex.WaitOne();
                    held.Set();
                    release.Wait();
                    mutex.ReleaseMutex();
                }
            });
            holder.Start();
            held.Wait();

            var read = Task.Run(() => settings.DefaultClientPrinter);

            // The read must still be pending after 300 ms, which shows it is blocked on the mutex;
            // releasing the mutex then lets it finish.
            Assert.NotSame(read, await Task.WhenAny(read, Task.Delay(300)));
            release.Set();
            Assert.Equal("Office", await read);
        }

        private void Write(string session, string name, object value)
        {
            // For a session, the recorded key is the whole session key, so Dispose removes that
            // session's tree, while the value itself goes into its PrintingPolicies subkey.
            var key = session == null ? RootKey + @"\PrintingPolicies" : RootKey + @"\Sessions\" + session;
            written.Add(key);
            using (var policies = Registry.LocalMachine.CreateSubKey(session == null ? key : key + @"\PrintingPolicies"))
            {
                policies.SetValue(name, value);
            }
        }
    }
}
