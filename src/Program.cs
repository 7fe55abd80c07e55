/*
 * Starts the application. It sets global program resources, error capture and logging, enables
 * visual styles, shows a language picker on first launch, and then runs the main wizard form.
 */
using System;
using System.Windows.Forms;
using CommonLibrary.Forms;
using CopyDamagedData.Classes.CanBeTranslated;
using CommonLibrary.BaseClasses;
using CommonLibrary.GlobalException;
using CommonLibrary.Classes.ProgrammResourse;

namespace CopyDamagedData
{
    static class Program
    {
         /// <summary>
         /// The main entry point for the application.
         /// </summary>
         [STAThread]
         static void Main()
         {
             _ProgrammResourse.ProgrammPrice = "$ 19.95";
             
             new ErrorsCather();

             Log.GetInstance().GetSettings().WriteLevel = Log.LogLevels.All;

             // This must run before any window is created, which is why it comes before
             // LanguageForm is shown.
             Application.EnableVisualStyles();
             Application.SetCompatibleTextRenderingDefault(false);

             //Выбор языка при первом запуске
             if (Settings.GetSettings().FirstStart)
             {
                 using (LanguageForm languageForm = new LanguageForm())
                     languageForm.ShowDialog();
                 // FirstStart defaults to true. Clearing and saving it right after the dialog
                 // means the language picker is shown only on the first launch.
                 Settings.GetSettings().FirstStart = false;
                 Settings.GetSettings().Save();
             }

             Application.Run(new MainForm());
         }
    }
}
