/*
 * Stand-in of the host application's framework: language strings, guids, object names, product
 * status and the secure string wrapper, with only the members the plug-in calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Alvovio.Help.UI;

namespace Alvovio.Diag.Framework
{
    /// <summary>
    /// A language key and its text, translated for UiProperties.Current.Iso until SetTranslation
    /// translates it again.
    /// </summary>
    public class LtString
    {
        private readonly string _Key;

        public LtString(string key)
        {
            _Key = key;
            Text = LtStringEx.Translate(key, UiProperties.Current.Iso);
        }

        public string Text { get; private set; }

        public static implicit operator LtString(string key)
        {
            return new LtString(key);
        }

        public void SetTranslation(string iso, DbLang dbLang)
        {
            Text = dbLang.Text(_Key, iso);
        }

        public static string AppendLT(string s)
        {
            return s + "_LT";
        }
    }

    public static class LtStringEx
    {
        public static string Translate(string key, string iso)
        {
            using (DbLang dbLang = new DbLang(iso))
            {
                return dbLang.Text(key);
            }
        }

        public static string Translate(string key, DbLang dbLang)
        {
            return dbLang.Text(key);
        }
    }

    /// <summary>
    /// Reads the key=text lines of Lang.{iso}.txt beside the program; a key it does not hold comes
    /// back unchanged.
    /// </summary>
    public class DbLang : IDisposable
    {
        private readonly string _Iso;
        private readonly Dictionary<string, Dictionary<string, string>> _Languages = new Dictionary<string, Dictionary<string, string>>();

        public DbLang(string iso)
        {
            _Iso = iso;
        }

        public string Text(string key)
        {
            return Text(key, _Iso);
        }

        public string Text(string key, string iso)
        {
            Dictionary<string, string> texts;
            if (!_Languages.TryGetValue(iso, out texts))
            {
                texts = new Dictionary<string, string>();
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang." + iso + ".txt");
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int split = line.IndexOf('=');
                        if (split > 0)
                        {
                            texts[line.Substring(0, split)] = line.Substring(split + 1);
                        }
                    }
                }
                _Languages[iso] = texts;
            }
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }

        public void Dispose()
        {
            _Languages.Clear();
        }
    }

    public static class SdGuid
    {
        public static string Guid()
        {
            return System.Guid.NewGuid().ToString();
        }
    }

    public class ObjectName
    {
    }

    public enum ProductStatus
    {
        NotInstalled,
        Installed
    }

    /// <summary>
    /// Holds a SecureString and disposes it, unless Detach handed it out.
    /// </summary>
    public abstract class SdSecureStringBase : IDisposable
    {
        private readonly SecureString _Value;
        private bool _IsDetached;

        protected SdSecureStringBase(SecureString value)
        {
            _Value = value;
        }

        public SecureString Detach()
        {
            _IsDetached = true;
            return _Value;
        }

        public static bool IsNullOrEmpty(SdSecureStringBase secureString)
        {
            return secureString == null || secureString._Value == null || secureString._Value.Length == 0;
        }

        public void Dispose()
        {
            if (!_IsDetached && _Value != null)
            {
                _Value.Dispose();
            }
        }
    }
}

namespace Alvovio.Diag.Framework.Language
{
    /// <summary>
    /// Marks a class whose strings are language keys.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizeAttribute : Attribute
    {
    }
}
