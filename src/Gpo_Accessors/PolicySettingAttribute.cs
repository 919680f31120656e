/*
 * Records where a policy property's registry value lives and which fallback to use when that value
 * is absent.
 */
namespace Obrotro.GroupPolicy.Accessors
{
    using System;

    public enum Phase
    {
        start,
        connect
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PolicySettingAttribute : Attribute
    {
        /// <summary>
        /// start reads the machine-wide policy key, and connect reads the per-session key.
        /// </summary>
        public Phase Phase { get; set; }

        public string Path { get; set; }

        public string Value { get; set; }

        public object Default { get; set; }

        /// <summary>
        /// Used instead of Default when the whole registry key is missing, not just the value.
        /// </summary>
        public object SecureDefault { get; set; }
    }
}
