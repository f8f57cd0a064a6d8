/*
 * Stand-in of the host application: its App with the data folder and language, the scan list,
 * the product data and the report result, with only the members the plug-in calls.
 */
using System.Collections.Generic;
using System.IO;
using Alvovio.Diag.Database;
using Alvovio.Diag.Framework;
using Alvovio.Diag.Product.Ext;

namespace Alvovio.Help
{
    public class App
    {
        public App(string dataFolder, string iso)
        {
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Iso = iso;
            Sdb = new Sdb(iso);
        }

        public static App Current { get; set; }

        /// <summary>
        /// Where reports and the ping log go.
        /// </summary>
        public string DataFolder { get; private set; }
        public string Iso { get; private set; }
        public Sdb Sdb { get; private set; }

        public DbLang OpenDbLang()
        {
            return new DbLang(Iso);
        }
    }
}

namespace Alvovio.Help.UI
{
    public class UiProperties
    {
        private static readonly UiProperties _Current = new UiProperties();

        public static UiProperties Current
        {
            get { return _Current; }
        }

        public string Iso { get; set; } = "en";
    }
}

namespace Alvovio.Diag.Database
{
    public class Sdb
    {
        private readonly string _Iso;

        public Sdb(string iso)
        {
            _Iso = iso;
        }

        public DbLang OpenDbLang()
        {
            return new DbLang(_Iso);
        }
    }
}

namespace Alvovio.Diag.Product.Ext
{
    public class ProductWrite
    {
        /// <summary>
        /// The language key of the product's name.
        /// </summary>
        public string Name { get; set; }
        public string ShortName { get; set; }
        public ProductStatus Status { get; set; }
    }
}

namespace Alvovio.Diag.Ui
{
    public abstract class ScanUiExt
    {
        public ProductWrite ProductWrite { get; set; }
        public object UiViewModel { get; set; }
        public abstract string DisplayName { get; }
        public abstract string ShortName { get; }
        public abstract ProductStatus Status { get; }
        public abstract void CreateUi();
        public abstract void UiSettingsSave();
        public abstract void UiSettingsClear();
        public abstract void UiSettingsRestore();
        public abstract void UiSettingsCancel();
        public abstract void SetTranslation(string iso, DbLang dbLang);
    }

    public class AppUi
    {
        private static readonly AppUi _Current = new AppUi();

        public static AppUi Current
        {
            get { return _Current; }
        }

        public List<ScanUiExt> ScanUiExtList { get; } = new List<ScanUiExt>();
    }
}

namespace Alvovio.Diag.Reporting
{
    public enum FinalResultType
    {
        NoReport,
        ReportAvailable
    }
}
