using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonLibrary.Classes;
using CommonLibrary.Components;
using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes;
using CopyDamagedData.Classes.CanBeTranslated;
using CopyDamagedData.Components;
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
        public void UserCopiesFilesBehindTheLicenceCheck()
        {
            LanguageSettings.GetSettings().Language = "Russian";
            string source = Path.GetTempPath() + Guid.NewGuid();
            File.WriteAllText(Directory.CreateDirectory(source + "/sub").FullName + "/a", "12345");
            File.WriteAllText(source + "/b", "123");
            MainForm form = new MainForm();
            form.Show();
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
            ComboBox presets = wizard.CurrentStep.Controls.OfType<ComboBox>().Single();
            presets.SelectedIndex = 2;
            Assert.Equal("Тщательно", presets.Text);
            wizard.Next();
            while (wizard.CurrentStep is ucProgressStep)
            {
                Application.DoEvents();
                wizard.Next();
            }
            Assert.Equal("12345", File.ReadAllText(source + "-target" + source + "/sub/a"));
            wizard.CurrentStep.Controls.OfType<Button>().Single().PerformClick();
            Assert.IsType<ucWelcomeStep>(wizard.CurrentStep);
            Assert.Same(CopyPreset.Presets[2], ((ucCopyingSettingsStep)wizard.Steps[4]).GetPreset());
        }

        [Fact]
        public void CopyStreamRetriesABlockThenWritesItAsZeros()
        {
            MemoryStream target = new MemoryStream();
            Assert.False(new ucProgressStep { Preset = CopyPreset.Presets[2] }.CopyStream(new DamagedStream(), target));
            Assert.Equal(Enumerable.Range(0, 2048).Select(i => (byte)(i / 512 == 1 ? 0 : 1)), target.ToArray());
        }

        /// <summary>
        /// Block 1 fails always, block 2 until the last retry
        /// </summary>
        private class DamagedStream : MemoryStream
        {
            private int failures;

            public DamagedStream()
                : base(Enumerable.Repeat((byte)1, 2048).ToArray())
            { }

            public override int Read(byte[] buffer, int offset, int count) => Position == 512 || Position == 1024 && failures++ < 10 ? throw new IOException() : base.Read(buffer, offset, count);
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
