using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonLibrary.Classes;
using CommonLibrary.Components;
using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes;
using Xunit;

namespace CopyDamagedData.Tests
{
    public class Tests
    {
        static Tests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetTempPath() + Guid.NewGuid());
        }

        [Fact]
        public void UserChoosesFilesAndTargetBehindTheLicenceCheck()
        {
            LanguageSettings.GetSettings().Language = "Russian";
            string source = Path.GetTempPath() + Guid.NewGuid();
            File.WriteAllText(Directory.CreateDirectory(source + "/sub").FullName + "/a", "12345");
            File.WriteAllText(source + "/b", "123");
            using (MainForm form = new MainForm())
            {
                WizardControl wizard = form.Wizard;
                wizard.Next();
                wizard.Next();
                Assert.IsType<ucRegistrationStep>(wizard.CurrentStep);
                form.Init();
                wizard.CurrentStep.NextStep = typeof(ucExplorerStep<FileRecord>);
                wizard.Next();
                Type(wizard, "");
                Type(wizard, source + "\n" + source + "/b");
                Assert.Equal(8, ((ucExplorerStep<FileRecord>)wizard.Steps[2]).FilesSize);
                Type(wizard, "");
                Type(wizard, source + "-target");
                Assert.Equal(source + "-target", TargetFolderSettings.GetSettings().TargetFolder);
                Assert.Equal("Шаг 3 из 5: Настройки", wizard.CurrentStep.StepTitle);
            }
        }

        private static void Type(WizardControl wizard, string text)
        {
            ucStep step = wizard.CurrentStep;
            step.Controls.OfType<TextBox>().Single().Text = text;
            wizard.Next();
            Assert.Equal(text == "", step == wizard.CurrentStep);
        }
    }
}
