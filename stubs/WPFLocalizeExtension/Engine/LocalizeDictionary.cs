// Plain stand-in for WPFLocalizeExtension's LocalizeDictionary (the library is not served here):
// the one instance holds the culture and, like the library's default, applies it to the current thread.
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        private static readonly LocalizeDictionary _instance = new LocalizeDictionary();
        private CultureInfo _culture = Thread.CurrentThread.CurrentUICulture;

        private LocalizeDictionary()
        {
        }

        public static LocalizeDictionary Instance
        {
            get { return _instance; }
        }

        /// <summary>Setting it also sets the current thread's CurrentUICulture and CurrentCulture.</summary>
        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                Thread.CurrentThread.CurrentCulture = value;
            }
        }
    }
}
