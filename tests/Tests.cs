using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CommonLibrary.BaseClasses;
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
        public void RegisteredUserChoosesFilesAndTarget()
        {
            Assert.True(new Settings().FirstStart);
            Settings.GetSettings().FirstStart = false;
            Settings.GetSettings().Save();
            LanguageSettings.GetSettings().Language = "Russian";
            string source = Path.GetTempPath() + Guid.NewGuid();
            File.WriteAllText(Directory.CreateDirectory(source + "/sub").FullName + "/a", "12345");
            File.WriteAllText(source + "/b", "123");
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            using (MainForm form = new MainForm())
            {
                WizardControl wizard = form.Wizard;
                wizard.Next();
                wizard.Back();
                Assert.IsType<ucWelcomeStep>(wizard.CurrentStep);
                wizard.Next();
                ucRegistrationStep registration = (ucRegistrationStep)wizard.CurrentStep;
                Assert.Equal("Регистрация", registration.StepTitle);
                form.ProgrammSettingsRSAKey = rsa.ToXmlString(false);
                registration.Register("Tester", Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes("Other"), "SHA1")));
                wizard.Next();
                Assert.Same(registration, wizard.CurrentStep);
                registration.Register("Tester", Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes("Tester"), "SHA1")));
                form.Init();
                wizard.Next();
                wizard.Next();
                wizard.Next();
                TreeNode node = wizard.CurrentStep.Controls.OfType<TreeView>().Single().Nodes[0];
                foreach (string name in source.Split('/').Skip(1))
                {
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().Single(child => child.Text == name);
                }
                node.Checked = true;
                node.Expand();
                node.Nodes[0].Checked = true;
                wizard.Next();
                wizard.Next();
                wizard.CurrentStep.Controls.OfType<TextBox>().Single().Text = source;
                wizard.Next();
                Assert.Equal("Шаг 3 из 5: Настройки", wizard.CurrentStep.StepTitle);
                Assert.Equal(8, wizard.Steps.OfType<ucExplorerStep<FileRecord>>().Single().FilesSize);
            }
            typeof(BaseSettings<Settings>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.False(Settings.GetSettings().FirstStart);
            Assert.Equal(source, TargetFolderSettings.GetSettings().TargetFolder);
            Assert.Equal("Unknown", StringTranslator.Translate("Unknown"));
        }
    }
}
