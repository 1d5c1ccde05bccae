/*
 * Declares two exception types that add no state or behavior. Each passes its message, and
 * optionally an inner exception, straight to the base Exception constructor.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    /// <summary>
    /// Because this is a separate type from the binding exception, a catch block can tell the two
    /// conditions apart.
    /// </summary>
    public class SettingsMissingFromAPPConfigException : Exception
    {
        public SettingsMissingFromAPPConfigException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// This overload keeps the underlying failure available through InnerException.
        /// </summary>
        public SettingsMissingFromAPPConfigException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class BindingMissingFromAPPConfigException : Exception
    {
        public BindingMissingFromAPPConfigException(string message)
            : base(message)
        {
        }

        public BindingMissingFromAPPConfigException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
