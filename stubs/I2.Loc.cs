// Stand-in for I2.Loc (I2 Localization): LocalizationManager reading terms from the game's Resources/I2Languages.xml,
// and the SetLanguage component that a language button carries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    /// <summary>
    /// Terms come from Path.Combine(Resources.Root, "I2Languages.xml"), in the form
    /// &lt;terms&gt;&lt;term name="X"&gt;&lt;English&gt;text&lt;/English&gt;&lt;Polish&gt;...&lt;/Polish&gt;&lt;/term&gt;&lt;/terms&gt;.
    /// The file is read on first use and again whenever Resources.Root changes.
    /// </summary>
    public static class LocalizationManager
    {
        public const string DataFileName = "I2Languages.xml";

        /// <summary>Raised when the language changes, so texts that cached a translation refresh it.</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        /// <summary>Engine.Reset: a new start keeps no handlers of the last start's objects.</summary>
        internal static void Reset()
        {
            OnLocalizeEvent = null;
        }

        private static string _loadedFrom;
        private static Dictionary<string, Dictionary<string, string>> _terms;

        /// <summary>
        /// Kept in PlayerPrefs under "I2 Language" as I2 keeps it, so the next start has it too (English
        /// until one is chosen). Setting a different language raises OnLocalizeEvent.
        /// </summary>
        public static string CurrentLanguage
        {
            get { return PlayerPrefs.GetString("I2 Language", "English"); }
            set
            {
                if (string.IsNullOrEmpty(value) || value == CurrentLanguage)
                {
                    return;
                }
                PlayerPrefs.SetString("I2 Language", value);
                OnLocalizeEvent?.Invoke();
            }
        }

        /// <summary>
        /// The term's text in overrideLanguage or the current language. A term (or language) the
        /// data file lacks returns the term's own name, so the gap shows on screen. The RTL and
        /// parameter options have nothing to do for the languages here and are ignored.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            if (Term == null)
            {
                return null;
            }

            string language = overrideLanguage ?? CurrentLanguage;
            Dictionary<string, string> byLanguage;
            string text;
            if (Terms().TryGetValue(Term, out byLanguage) && byLanguage.TryGetValue(language, out text))
            {
                return text;
            }
            return Term;
        }

        private static Dictionary<string, Dictionary<string, string>> Terms()
        {
            string path = Path.Combine(Resources.Root, DataFileName);
            if (_terms != null && _loadedFrom == path)
            {
                return _terms;
            }

            var terms = new Dictionary<string, Dictionary<string, string>>();
            if (File.Exists(path))
            {
                var doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    var term = node as XmlElement;
                    if (term == null || term.Name != "term")
                    {
                        continue;
                    }
                    var byLanguage = new Dictionary<string, string>();
                    foreach (XmlNode child in term.ChildNodes)
                    {
                        if (child is XmlElement languageText)
                        {
                            byLanguage[languageText.Name] = languageText.InnerText;
                        }
                    }
                    terms[term.GetAttribute("name")] = byLanguage;
                }
            }

            _terms = terms;
            _loadedFrom = path;
            return _terms;
        }
    }

    /// <summary>I2's set-language component: a button's onClick calls ApplySetLanguage.</summary>
    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplySetLanguage()
        {
            LocalizationManager.CurrentLanguage = _Language;
        }
    }
}
