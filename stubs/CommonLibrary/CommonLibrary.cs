// Stand-in for the maker's CommonLibrary, written anew from what src/ calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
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

        public string ProgrammSettingsRSAKey { set => ucRegistrationStep.PublicKey = value; }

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
        private Stack<ucStep> path = new Stack<ucStep>();
        private Label head = new Label { Dock = DockStyle.Top, Height = 60 };
        private LinkLabel home = new LinkLabel { Text = "Home", Dock = DockStyle.Right, BackColor = Color.Transparent };
        private Panel area = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private Label bottom = new Label { Dock = DockStyle.Fill };
        private Button back = new Button { Text = "< Back", Dock = DockStyle.Right };
        private Button next = new Button { Text = "Next >", Dock = DockStyle.Right };
        private Color dark, light;

        public List<ucStep> Steps { get; } = new List<ucStep>();

        public ucStep CurrentStep { get; private set; }

        public Color HomeLinkColor { set => home.LinkColor = value; }

        public Color StepBackground { set => area.BackColor = value; }

        public Image StepControlBackgroundImage { set => area.BackgroundImage = value; }

        public Color StepControlsBorderColorDark { set => dark = value; }

        public Color StepControlsBorderColorLight { set => light = value; }

        public Image StepHeadBackgroundImage { set => head.BackgroundImage = value; }

        public Image StepIcon { set => head.Image = value; }

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            head.Controls.Add(home);
            Panel foot = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            foot.Controls.AddRange(new Control[] { bottom, back, next, new Button { Text = "Cancel", Dock = DockStyle.Right } });
            Controls.AddRange(new Control[] { area, foot, head });
            foot.Controls[3].Click += (s, e) => FindForm().Close();
            back.Click += (s, e) => Back();
            next.Click += (s, e) => Next();
            home.LinkClicked += (s, e) =>
            {
                path.Clear();
                Open(Steps[0]);
            };
            area.Paint += (s, e) => ControlPaint.DrawBorder(e.Graphics, area.ClientRectangle, dark, 1, ButtonBorderStyle.Solid, dark, 1, ButtonBorderStyle.Solid, light, 1, ButtonBorderStyle.Solid, light, 1, ButtonBorderStyle.Solid);
        }

        public void Clear()
        {
            Steps.Clear();
            path.Clear();
        }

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
            {
                path.Push(CurrentStep);
                Open(Steps.Find(step => step.GetType() == CurrentStep.NextStep));
            }
        }

        public void Back()
        {
            Open(path.Pop());
        }

        private void Open(ucStep step)
        {
            area.Controls.Clear();
            area.Controls.Add(CurrentStep = step);
            step.Dock = DockStyle.Fill;
            head.Text = step.StepTitle + "\n" + step.StepTitleDescription;
            bottom.Text = step.StepBottomText;
            back.Enabled = path.Count > 0;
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

        internal void LoadStep()
        {
            OnLoadStep?.Invoke(this);
        }

        protected T Add<T>(T control) where T : Control
        {
            control.Dock = DockStyle.Top;
            Controls.Add(control);
            control.BringToFront();
            return control;
        }
    }

    public class ucWelcomeStep : ucStep
    {
        public ucWelcomeStep()
        {
            StepTitle = StringTranslator.Translate("Welcome");
            Add(new Label { Text = "Copies files from damaged media." });
        }
    }

    public class RegistrationSettings : BaseSettings<RegistrationSettings>
    {
        public string UserName { get; set; }

        public string Key { get; set; }
    }

    public class ucRegistrationStep : ucStep
    {
        internal static string PublicKey;
        private Label state = new Label();
        private bool registered;

        public ucRegistrationStep()
        {
            StepTitle = StringTranslator.Translate("Registration");
            Add(state).Text = "Price: " + _ProgrammResourse.ProgrammPrice;
            Add(new Label { Text = "Name, key:" });
            TextBox name = Add(new TextBox());
            TextBox key = Add(new TextBox());
            Add(new Button { Text = "Register" }).Click += (s, e) => Register(name.Text, key.Text);
            Check(RegistrationSettings.GetSettings().UserName, RegistrationSettings.GetSettings().Key);
        }

        public void Register(string userName, string key)
        {
            state.Text = "The name or key is wrong";
            if (Check(userName, key))
            {
                RegistrationSettings.GetSettings().UserName = userName;
                RegistrationSettings.GetSettings().Key = key;
                RegistrationSettings.GetSettings().Save();
            }
        }

        public override string CanLeave() => registered ? null : "Please register the program";

        /// <summary>
        /// Licence check: the key is the RSA signature (SHA1) of the name
        /// </summary>
        private bool Check(string userName, string key)
        {
            try
            {
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(PublicKey);
                registered = rsa.VerifyData(System.Text.Encoding.UTF8.GetBytes(userName), "SHA1", Convert.FromBase64String(key));
            }
            catch (Exception)
            {
                // No key, no name or no Base64
            }
            if (registered)
                state.Text = "Registered to " + userName;
            return registered;
        }
    }

    public class ucExplorerStep<T> : ucStep where T : FileItem, new()
    {
        private TreeView tree = new TreeView { Dock = DockStyle.Fill };
        private string searchPattern;

        public List<T> Files { get; } = new List<T>();

        public long FilesSize => Files.Sum(file => file.Size);

        public ucExplorerStep(bool multiSelect, bool foldersOnly, string searchPattern)
        {
            this.searchPattern = searchPattern;
            StepTitle = StringTranslator.Translate("Step 1 of 5: Files");
            tree.CheckBoxes = multiSelect;
            tree.BeforeExpand += (s, e) =>
            {
                DirectoryInfo folder = (DirectoryInfo)e.Node.Tag;
                if (e.Node.Nodes[0].Tag == null)
                    AddNodes(e.Node.Nodes, () => folder.GetDirectories().Concat<FileSystemInfo>(foldersOnly ? new FileInfo[0] : folder.GetFiles(searchPattern)));
            };
            AddNodes(tree.Nodes, () => DriveInfo.GetDrives().Select(drive => drive.RootDirectory));
            Controls.Add(tree);
        }

        public override string CanLeave()
        {
            Files.Clear();
            Files.AddRange(All(tree.Nodes)
                .Where(node => tree.CheckBoxes ? node.Checked : node.IsSelected)
                .SelectMany(node => node.Tag is DirectoryInfo folder ? folder.GetFiles(searchPattern, SearchOption.AllDirectories) : new[] { (FileInfo)node.Tag })
                .GroupBy(file => file.FullName)
                .Select(files => new T { FullPath = files.Key, Size = files.First().Length }));
            return Files.Count == 0 ? "Select the files to copy" : null;
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(node => All(node.Nodes).Prepend(node));

        private static void AddNodes(TreeNodeCollection nodes, Func<IEnumerable<FileSystemInfo>> infos)
        {
            nodes.Clear();
            try
            {
                foreach (FileSystemInfo info in infos())
                    nodes.Add(new TreeNode(info.Name, info is DirectoryInfo ? new[] { new TreeNode() } : new TreeNode[0]) { Tag = info });
            }
            catch (Exception)
            {
                // A folder that can't be read stays empty
            }
        }
    }

    public class ucTargetFolderStep : ucStep
    {
        private TextBox folder = new TextBox();
        private bool mustBeEmpty;

        public ucTargetFolderStep(bool showNewFolderButton, bool mustBeEmpty)
        {
            this.mustBeEmpty = mustBeEmpty;
            StepTitle = StringTranslator.Translate("Step 2 of 5: Target folder");
            Add(folder).Text = TargetFolderSettings.GetSettings().TargetFolder;
            FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = showNewFolderButton };
            Add(new Button { Text = "Browse..." }).Click += (s, e) => folder.Text = dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : folder.Text;
        }

        public override string CanLeave()
        {
            if (folder.Text.Trim() == "")
                return "Select the target folder";
            if (mustBeEmpty && Directory.Exists(folder.Text) && Directory.EnumerateFileSystemEntries(folder.Text).Any())
                return "The target folder must be empty";
            TargetFolderSettings.GetSettings().TargetFolder = folder.Text;
            TargetFolderSettings.GetSettings().Save();
            return null;
        }
    }

    public class ucFinishStep : ucStep
    {
        public event EventHandler ReInitApp;

        public string TargetFolder { get; set; }
    }
}
