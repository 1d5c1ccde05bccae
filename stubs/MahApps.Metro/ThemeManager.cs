// Plain stand-in for MahApps.Metro's ThemeManager, Accent and AppTheme (the library is not served
// here): the 1.x calls QuickSetProDA makes, over resource dictionaries in this assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MahApps.Metro
{
    public class Accent
    {
        private ResourceDictionary _resources;

        public Accent(string name, Uri resourceAddress)
        {
            Name = name;
            ResourceAddress = resourceAddress;
        }

        public string Name { get; private set; }

        public Uri ResourceAddress { get; private set; }

        // Loaded on first use: pack URIs need the running WPF application.
        public ResourceDictionary Resources
        {
            get { return _resources ?? (_resources = new ResourceDictionary { Source = ResourceAddress }); }
        }
    }

    public class AppTheme : Accent
    {
        public AppTheme(string name, Uri resourceAddress) : base(name, resourceAddress)
        {
        }
    }

    public static class ThemeManager
    {
        private static Uri Styles(string file)
        {
            return new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/" + file + ".xaml");
        }

        // One accent for each OEM ThemeName of QuickSetProSC.Resources.
        private static readonly List<Accent> Accents = new List<Accent>
        {
            new Accent("Blue", Styles("Blue")),
            new Accent("Amber", Styles("Amber")),
            new Accent("Jalmevio", Styles("Jalmevio"))
        };

        private static readonly List<AppTheme> AppThemes = new List<AppTheme>
        {
            new AppTheme("BaseLight", Styles("BaseLight"))
        };

        public static Accent GetAccent(string accentName)
        {
            return Accents.FirstOrDefault(a => string.Equals(a.Name, accentName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The theme and accent whose dictionaries the application has merged; where it merged
        /// none, BaseLight and Blue, the style a MetroWindow starts with.
        /// </summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application app)
        {
            var merged = app.Resources.MergedDictionaries;
            AppTheme theme = AppThemes.FirstOrDefault(t => merged.Any(d => IsOf(d, t))) ?? AppThemes[0];
            Accent accent = Accents.FirstOrDefault(a => merged.Any(d => IsOf(d, a))) ?? Accents[0];
            return Tuple.Create(theme, accent);
        }

        // True for the dictionary of that theme or accent, whether merged by absolute or relative pack URI.
        private static bool IsOf(ResourceDictionary dictionary, Accent accent)
        {
            return dictionary.Source != null && dictionary.Source.OriginalString.EndsWith(
                "MahApps.Metro;component/Styles/Accents/" + accent.Name + ".xaml", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Replaces the application's merged theme and accent dictionaries with the given ones.</summary>
        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            var merged = app.Resources.MergedDictionaries;
            foreach (var old in merged.Where(d => Accents.Concat(AppThemes).Any(a => IsOf(d, a))).ToList())
                merged.Remove(old);
            merged.Add(newTheme.Resources);
            merged.Add(newAccent.Resources);
        }
    }
}
