using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Layout;
using Melvavan.Core;
using Rejestrator;
using Resco.Controls.MessageBox;
using Srednicomierz.Properties;

namespace Srednicomierz
{
    static class Program
    {
        /// <summary>
        /// Argument ROD odbiera sztuki do rejestru ROD, bez argumentu szacunki brakarskie.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Registry keys and the log directory are set up before log4net is configured, so the
            // appender's directory exists when the file is opened.
            Global.CreateRegistryKeys();
            Global.CreateErrorLogDirectory();
            Global.DeleteOldErrorLogFiles();

            var layout = new PatternLayout("%date %-5level %logger - %message%newline%exception");
            // One file per start day, named yyyy-MM-dd.log. A session running past midnight keeps
            // writing to its start day's file.
            var appender = new FileAppender { File = Path.Combine(Settings.ERROR_LOG_DIRECTORY, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), Layout = layout };
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(appender);

            Global.Title = "Średnicomierz";
            Global.CurrentUser = Global.OperatorFromRegistry;
            Global.RokRaptularzy = DateTime.Now.Year;

            try
            {
                // Creating the proxy only probes the registrar. If it fails, the error is logged,
                // the user is told to restart, and the application never starts.
                new RejestratorProxy();
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(Program)).Error(ex);
                MessageBoxEx.Show(Resources.Program_Main_Zamknij_Brakarza_i_uruchom_program_ponownie, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            // Only an exact, case-sensitive first argument "ROD" selects ROD. Any other argument,
            // or none, selects Szacunki.
            new MelvavanApplication().ApplicationReStart(args.Length > 0 && args[0] == "ROD" ? RodzajDanych.ROD : RodzajDanych.Szacunki);
        }
    }
}
