// Plain stand-in for the maker's CommonLibrary: the members that src/ calls, each doing its work in the plainest way.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommonLibrary.BaseClasses;
using CommonLibrary.Classes;
using CommonLibrary.Classes.ProgrammResourse;
using CommonLibrary.Components;
using CommonLibrary.Components.Steps;

namespace CommonLibrary.BaseClasses
{
    /// <summary>
    /// Settings kept as XML, starting from their [DefaultValue]
    /// </summary>
    public class BaseSettings<T> where T : BaseSettings<T>, new()
    {
        private static T instance;
        private string file;

        protected BaseSettings(string name = "")
        {
            file = Log.File((name == "" ? typeof(T).Name : name) + ".xml");
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
                property.ResetValue(this);
        }

        public static T GetSettings()
        {
            if (instance == null)
            {
                instance = new T();
                if (File.Exists(instance.file))
                    using (Stream stream = File.OpenRead(instance.file))
                        instance = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            return instance;
        }

        public void Save()
        {
            using (Stream stream = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(stream, this);
        }
    }

    public class Log
    {
        private static Log instance = new Log();

        public enum LogLevels { Error, All }

        public LogLevels WriteLevel { get; set; }

        public static Log GetInstance() => instance;

        public Log GetSettings() => this;

        public void Write(LogLevels level, string text)
        {
            if (level <= WriteLevel)
                lock (instance)
                    System.IO.File.AppendAllText(File("Log.txt"), DateTime.Now + " " + text + "\n");
        }

        internal static string File(string name) => Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName)).FullName, name);
    }
}

namespace CommonLibrary.Classes
{
    public static class StringTranslator
    {
        internal static string Folder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

        public static string Translate(string text)
        {
            string file = Path.Combine(Folder, LanguageSettings.GetSettings().Language + ".txt");
            string line = File.Exists(file) ? File.ReadLines(file).FirstOrDefault(translation => translation.StartsWith(text + "=")) : null;
            return line?.Substring(text.Length + 1) ?? text;
        }
    }

    public class LanguageSettings : BaseSettings<LanguageSettings>
    {
        [DefaultValue("English")]
        public string Language { get; set; }
    }

    public class TargetFolderSettings : BaseSettings<TargetFolderSettings>
    {
        public string TargetFolder { get; set; }
    }

    public class FileItem
    {
        public string FullPath { get; set; }

        public long Size { get; set; }
    }
}

namespace CommonLibrary.Classes.ProgrammResourse
{
    public static class _ProgrammResourse
    {
        public static string ProgrammPrice;
    }
}

namespace CommonLibrary.Forms
{
    public class LanguageForm : Form
    {
        public LanguageForm()
        {
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(Directory.GetFiles(StringTranslator.Folder).Select(Path.GetFileNameWithoutExtension).Prepend("English").ToArray());
            list.SelectedIndex = 0;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += (s, e) =>
            {
                LanguageSettings.GetSettings().Language = (string)list.SelectedItem;
                LanguageSettings.GetSettings().Save();
            };
            Controls.AddRange(new Control[] { list, ok });
        }
    }
}

namespace CommonLibrary.BaseForms
{
    public class BaseWizardForm : Form
    {
        public WizardControl Wizard { get; } = new WizardControl();

        public string ProgrammSettingsRSAKey { get; set; }

        public BaseWizardForm()
        {
            Controls.Add(Wizard);
        }
    }
}

namespace CommonLibrary.GlobalException
{
    public class ErrorsCather
    {
        public ErrorsCather()
        {
            Application.ThreadException += (s, e) => Show(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Show((Exception)e.ExceptionObject);
        }

        private static void Show(Exception exception)
        {
            Log.GetInstance().Write(Log.LogLevels.Error, exception.ToString());
            MessageBox.Show(exception.Message);
        }
    }
}

namespace CommonLibrary.Components
{
    public class WizardControl : UserControl
    {
        private Label head = new Label { Dock = DockStyle.Top, Height = 60 };
        private Panel area = new Panel { Dock = DockStyle.Fill };
        private Label bottom = new Label { Dock = DockStyle.Bottom };
        private Button next = new Button { Text = "Next >", Dock = DockStyle.Bottom };

        public List<ucStep> Steps { get; } = new List<ucStep>();

        public ucStep CurrentStep { get; private set; }

        public Color HomeLinkColor { get; set; }

        public Color StepBackground { set => area.BackColor = value; }

        public Image StepControlBackgroundImage { set => area.BackgroundImage = value; }

        public Color StepControlsBorderColorDark { get; set; }

        public Color StepControlsBorderColorLight { get; set; }

        public Image StepHeadBackgroundImage { set => head.BackgroundImage = value; }

        public Image StepIcon { set => head.Image = value; }

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            Controls.AddRange(new Control[] { area, bottom, next, head });
            next.Click += (s, e) => Next();
        }

        public void Clear() => Steps.Clear();

        public void AddStep(ucStep step)
        {
            Steps.Add(step);
            if (Steps.Count == 1)
                Open(step);
        }

        public void Next()
        {
            bottom.Text = CurrentStep.CanLeave();
            if (bottom.Text == "")
                Open(Steps.Find(step => step.GetType() == CurrentStep.NextStep));
        }

        private void Open(ucStep step)
        {
            area.Controls.Clear();
            area.Controls.Add(CurrentStep = step);
            step.Dock = DockStyle.Fill;
            head.Text = step.StepTitle + "\n" + step.StepTitleDescription;
            bottom.Text = step.StepBottomText;
            next.Enabled = step.NextStep != null;
            step.LoadStep();
        }
    }
}

namespace CommonLibrary.Components.Steps
{
    public class ucStep : UserControl
    {
        public delegate void OnLoadStepEventHandler(ucStep step);

        public event OnLoadStepEventHandler OnLoadStep;

        public Type NextStep { get; set; }

        public string StepTitle { get; set; }

        public string StepTitleDescription { get; set; }

        public string StepBottomText { get; set; }

        /// <summary>
        /// Null when the wizard may leave the step, else why not
        /// </summary>
        public virtual string CanLeave() => null;

        public virtual void LoadStep() => OnLoadStep?.Invoke(this);
    }

    public class ucWelcomeStep : ucStep
    {
        public ucWelcomeStep()
        {
            StepTitle = "Welcome";
            StepTitleDescription = "This wizard copies files from damaged media.";
        }
    }

    /// <summary>
    /// The licence check: this stand-in accepts no key, so the wizard stops here
    /// </summary>
    public class ucRegistrationStep : ucStep
    {
        public ucRegistrationStep()
        {
            StepTitle = "Registration";
            StepTitleDescription = "Price: " + _ProgrammResourse.ProgrammPrice;
        }

        public override string CanLeave() => "Please register the program";
    }

    public class ucExplorerStep<T> : ucStep where T : FileItem, new()
    {
        private TextBox paths = new TextBox { Multiline = true, Dock = DockStyle.Fill };
        private string searchPattern;

        public List<T> Files { get; } = new List<T>();

        public long FilesSize => Files.Sum(file => file.Size);

        public ucExplorerStep(bool multiSelect, bool foldersOnly, string searchPattern)
        {
            this.searchPattern = searchPattern;
            StepTitle = "Step 1 of 5: Files";
            StepTitleDescription = "Type the files and folders to copy, one a line";
            Controls.Add(paths);
        }

        public override string CanLeave()
        {
            Files.Clear();
            Files.AddRange(paths.Lines
                .SelectMany(path => Directory.Exists(path) ? Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories) : new[] { path })
                .Where(File.Exists).Select(Path.GetFullPath).Distinct()
                .Select(path => new T { FullPath = path, Size = new FileInfo(path).Length }));
            return Files.Count == 0 ? "Select the files to copy" : null;
        }
    }

    public class ucTargetFolderStep : ucStep
    {
        private TextBox folder = new TextBox { Dock = DockStyle.Top };

        public ucTargetFolderStep(bool showNewFolderButton, bool mustBeEmpty)
        {
            StepTitle = "Step 2 of 5: Target folder";
            StepTitleDescription = "Type the folder to copy to";
            folder.Text = TargetFolderSettings.GetSettings().TargetFolder;
            Controls.Add(folder);
        }

        public override string CanLeave()
        {
            if (folder.Text.Trim() == "")
                return "Select the target folder";
            TargetFolderSettings.GetSettings().TargetFolder = folder.Text;
            TargetFolderSettings.GetSettings().Save();
            return null;
        }
    }

    public class ucFinishStep : ucStep
    {
        private Label folder = new Label { Dock = DockStyle.Top };

        public event EventHandler ReInitApp;

        public string TargetFolder { set => folder.Text = value; }

        public ucFinishStep()
        {
            Button again = new Button { Text = "Start again", Dock = DockStyle.Top };
            again.Click += (s, e) => ReInitApp?.Invoke(this, e);
            Controls.AddRange(new Control[] { again, folder });
        }
    }
}
