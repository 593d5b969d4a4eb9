/*
 * Edits a list of reachability requirements over the location tree held by LocationManager and
 * runs an external checker on them. Each requirement has its own tab with a checkbox tree of
 * locations, a Reachable/Not Reachable combo box and add/delete buttons. Control, tab page and
 * tree are tagged with the same RequirementNode, and every edit ends in updateRequirement, which
 * rebuilds the text in m_requirementBox. Check writes the model to a randomly named file and
 * starts HyTech (flat mode) or SWI-Prolog with the path stored in the registry. Output streams
 * into the result box; on exit the form appends run time, status and error output, then deletes
 * the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using HybridAutomaton.Automaton;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using Automaton.Extentions;

namespace HybridAutomaton
{
    public partial class RequirementForm : Form
    {
        /// <summary>
        /// In flat mode this is the full path including ".ecl"; otherwise it is the bare name, and
        /// ".pl" is added when the file is deleted.
        /// </summary>
        private string filename;
        /// <summary>
        /// Chooses between flat HyTech output and hierarchical CLP output throughout the form.
        /// </summary>
        private bool m_flat;
        /// <summary>
        /// One entry per tab, kept in the same order as the tabs; index 0 is the one used for flat
        /// conversion and for printing parameters.
        /// </summary>
        private List<RequirementNode> m_requirements;

        /// <summary>
        /// True from the start of the process until p_Exited_safe runs; while true, the Check
        /// button works as Break.
        /// </summary>
        private bool running = false;

        /// <summary>
        /// Reads a value named after the program from a per-user registry key, creating the key if
        /// it is absent. A missing value yields "" through the default, which fails File.Exists, so
        /// both a missing value and a non-string value end in the same IOException.
        /// </summary>
        private String getExecutable(string program)
        {
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey("Software\\HieroMate");
            Object result = regkey.GetValue(program, "");
            regkey.Close();
            if (!(result is string)) {
                throw new IOException(string.Format("{0} executable not found.", program));
            }
            if (!File.Exists(result as string))
            {
                throw new IOException(string.Format("{0} executable not found.", program));
            }
            return result as string;
        }


        /// <summary>
        /// Kept after exit so p_Exited_safe can read ExitCode and the start and exit times; the
        /// previous one is disposed only when the next check starts.
        /// </summary>
        private Process myProcess;
        // the error output, read while the checker runs so that a full pipe cannot stop it
        private System.Threading.Tasks.Task<string> m_errors;

        public RequirementForm(bool flat)
        { 

            InitializeComponent();
            m_flat = flat;
            m_requirements = new List<RequirementNode>();
        }

        /// <summary>
        /// Recursively mirrors the location tree: a SimpleLocation becomes a leaf, and every other
        /// child is cast to ContainerLocation and expanded. For example, root A with children s1
        /// and container B holding s2 gives A[s1, B[s2]].
        /// </summary>
        private TreeNode createTreeNode(ContainerLocation loc)
        {
            TreeNode[] childNodes = new TreeNode[loc.children().Count];
            for (int i = 0; i < loc.children().Count(); ++i)
            {
                if (loc.children()[i] is SimpleLocation)
                    childNodes[i] = new TreeNode(loc.children()[i].name);
                else
                    childNodes[i] = createTreeNode((ContainerLocation)loc.children()[i]);
            }
            return new TreeNode(loc.name, childNodes);
        }

        /// <summary>
        /// Starts with one page (when a root exists) and with the result box hidden, so the form
        /// opens narrow.
        /// </summary>
        private void RequirementForm_Load(object sender, EventArgs e)
        {
            addPage();
            HideResultBox();
        }

        /// <summary>
        /// Identifies each node by its own text plus its parent's text ("" for the root), the same
        /// key checkByName uses. Each Checked assignment raises AfterCheck, so this also reruns
        /// updateRequirement once per node.
        /// </summary>
        private void updateChecking(RequirementNode requirement, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                String container = node.Parent == null ? "" : node.Parent.Text;
                node.Checked = requirement.isCheckedByName(node.Text, container);
                updateChecking(requirement, node.Nodes);
            }
        }

        /// <summary>
        /// Keeps every tree fully expanded; the plus/minus glyphs are hidden as well.
        /// </summary>
        private void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Does nothing without a root location. The requirement is added to the list before its
        /// page, so list and tabs stay aligned.
        /// </summary>
        private void addPage()
        {
            ContainerLocation root = LocationManager.GetInstance().rootLocation;
            if (root != null)
            {
                RequirementNode n = new RequirementNode(null, root);
                m_requirements.Add(n);
                addPage(n);
                updateRequirement();
            }
        }

        private void addPage(RequirementNode requirement)
        {
            addPage(requirement, true);
        }

        /// <summary>
        /// Builds a tab page in code rather than in the designer. The title uses the tab count
        /// before adding, so the first page is "Req. 0", and titles are not renumbered after
        /// deletions.
        /// </summary>
        private void addPage(RequirementNode requirement, bool reachable)
        {
            TabPage myTabPage = new TabPage("Req. " + tabControl1.TabPages.Count);
            myTabPage.UseVisualStyleBackColor = true;
            tabControl1.TabPages.Add(myTabPage);

            TreeView treeview = new TreeView()
            {
                Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right,
                CheckBoxes = true,
                Location = new System.Drawing.Point(6, 40),
                Name = "treeView",
                ShowPlusMinus = false,
                ShowRootLines = false,
                TabIndex = 2
            };
            // Fits the tree into the page's client area below the combo box; the four-sided anchor
            // then keeps it fitted.
            treeview.Size = new System.Drawing.Size(myTabPage.ClientSize.Width - 10, myTabPage.ClientSize.Height - treeview.Location.Y - 4);
            treeview.AfterCheck += new TreeViewEventHandler(treeView_AfterCheck);
            treeview.BeforeCollapse += new TreeViewCancelEventHandler(treeView_BeforeCollapse);
            treeview.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
            myTabPage.Controls.Add(treeview);

            ComboBox comboBox = new ComboBox()
            {
                FormattingEnabled = true,
                Items = { "Reachable", "Not Reachable" },
                Location = new System.Drawing.Point(6, 13),
                Name = "comboBox" + tabControl1.TabPages.Count,
                Size = new System.Drawing.Size(159, 21),
                TabIndex = 1
            };
            // The handler is attached after the initial text is set, so building the page does not
            // write back to requirement.reachable.
            comboBox.Text = comboBox.Items[reachable ? 0 : 1].ToString();
            comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            myTabPage.Controls.Add(comboBox);

            Button addButton = new Button()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Name = "addButton",
                Size = new System.Drawing.Size(23, 23),
                TabIndex = 3,
                Text = "+",
                UseVisualStyleBackColor = true
            };
            addButton.Location = new System.Drawing.Point(myTabPage.ClientSize.Width - addButton.Size.Width - 4, 11);
            addButton.Click += new EventHandler(addButton_Click);
            myTabPage.Controls.Add(addButton);

            // The count already includes the new page, so only pages that are not the first when
            // created get a delete button; its Tag holds the page that delButton_Click removes.
            if (tabControl1.TabPages.Count > 1)
            {
                Button delButton = new Button()
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    Name = "delButton",
                    Size = new System.Drawing.Size(23, 23),
                    TabIndex = 4,
                    Text = "-",
                    UseVisualStyleBackColor = true,
                    Tag = myTabPage
                };
                delButton.Location = new System.Drawing.Point((addButton.Location.X - 4) - delButton.Width, 11);
                delButton.Click += new EventHandler(delButton_Click);
                myTabPage.Controls.Add(delButton);
            }

            // These tags are how the event handlers find the requirement behind a control.
            treeview.Tag = requirement;
            comboBox.Tag = requirement;
            myTabPage.Tag = requirement;
            ContainerLocation root = LocationManager.GetInstance().rootLocation;
            if (root != null)
                treeview.Nodes.Add(createTreeNode(root));
            treeview.ExpandAll();
            tabControl1.SelectTab(myTabPage);
            // Must run after the nodes exist, because it copies the model's check state onto them.
            updateChecking(requirement, treeview.Nodes);
            this.Refresh();
        }

        /// <summary>
        /// Also raised by the programmatic check changes in updateChecking.
        /// </summary>
        private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            updateRequirement();
        }

        /// <summary>
        /// Toggles the clicked location in the model using the model's own state, then rewrites
        /// every checkbox from the model, so the model's value wins over whatever the click did to
        /// the checkbox.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string container = (e.Node.Parent != null) ? e.Node.Parent.Text : "";
            if ((sender as Control).Tag is RequirementNode)
            {
                TreeView treeview = sender as TreeView;
                RequirementNode requirement = treeview.Tag as RequirementNode;
                requirement.checkByName(e.Node.Text, container, !requirement.isCheckedByName(e.Node.Text, container));
                updateChecking(requirement, treeview.Nodes);
                updateRequirement();
            }
        }

        /// <summary>
        /// Draws 8 lowercase letters (26^8 possible names) and retries while a file with exactly
        /// that name exists in the current directory; callers add the extension afterwards.
        /// </summary>
        private string generateRandomFilename()
        {
            Random rnd = new Random();
            string name;
            do
            {
                name = "";
                for (int i = 0; i < 8;++i )
                    name += (char)('a' + rnd.Next(26));
            } while (File.Exists(name));
            return name;
        }


        /// <summary>
        /// Used in flat mode, where the HyTech input gets the ".ecl" extension.
        /// </summary>
        private string generateClpFile()
        {
            return generateClpFile("ecl");
        }

        /// <summary>
        /// On a conversion error, only a message is shown and the model part of the file stays
        /// empty. In flat mode the requirement text is appended after the model. The name is
        /// returned without its extension.
        /// </summary>
        private string generateClpFile(string extention)
        {
            String[] result = new String[0];
            try
            {
                result = m_flat ? LocationManager.GetInstance().toHyTech() : LocationManager.GetInstance().ToCLP();
            } catch(Exception e) {
                MessageBox.Show(String.Format("A problem occurred during CLP converion: {0}", e.Message),
                            "Problem",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
            string filename = generateRandomFilename();
            StreamWriter stream = null;
            try
            {
                stream = new StreamWriter(string.Format("{0}.{1}", filename, extention));
                foreach (String line in result)
                    stream.WriteLine(line);
                if (m_flat) {
                    foreach (String line in this.m_requirementBox.Lines)
                        stream.WriteLine(line);
                }
                stream.Flush();
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return filename;
        }

        /// <summary>
        /// A second click while running kills the checker; the Exited event then reports the end as
        /// usual.
        /// </summary>
        private void m_checkButton_Click(object sender, EventArgs e)
        {
            if (running)
            {
                running = false;
                myProcess.Kill();
            }
            else
            {
                string executable;
                try
                {
                    // A missing or invalid registry entry stops the check before any file is
                    // written.
                    executable = getExecutable(m_flat ? "hytech" : "swiprolog");
                }
                catch (IOException ex)
                {
                    MessageBox.Show(ex.Message, "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                m_resultBox.Clear();

                if (myProcess != null)
                    myProcess.Dispose();
                myProcess = new Process();
                if (m_flat)
                {
                    // HyTech gets the absolute, quoted path of the ".ecl" file.
                    filename = string.Format("{0}\\{1}.ecl", System.IO.Directory.GetCurrentDirectory(), generateClpFile());
                    myProcess.StartInfo = new ProcessStartInfo(executable, string.Format("\"{0}\"", filename));
                }
                else
                {
                    // Prolog consults "[name]" without an extension and adds ".pl" itself. The -t
                    // goal maps found(solution) to exit code 2 and found(run) to 1, and otherwise
                    // to 0; p_Exited_safe turns these codes into text.
                    filename = generateClpFile("pl");
                    // the -g goal ends in success once every run is tried, so that the -t goal sets the exit status;
                    // it is quoted, as a requirement may hold spaces ("\+ (...)")
                    myProcess.StartInfo = new ProcessStartInfo(executable, string.Format("-O --nodebug -g \"(assert(found(nothing)),[{0}],{1},assert(found(solution)),fail;true)\" -t found(solution),halt(2);found(run),halt(1);halt(0)", filename, m_requirementBox.Text));
                }
                // Exited fires only with EnableRaisingEvents set, and redirecting the streams
                // requires UseShellExecute to be false.
                myProcess.EnableRaisingEvents = true;
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.StartInfo.RedirectStandardOutput = true;
                myProcess.StartInfo.RedirectStandardError = true;
                myProcess.StartInfo.RedirectStandardInput = true;
                myProcess.StartInfo.UseShellExecute = false;

                // Handlers are attached before Start so that no early output or exit is missed.
                myProcess.Exited += new EventHandler(p_Exited);
                myProcess.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
                // The UI switches to the running state before Start; the catch below undoes it.
                ShowResultBox();
                running = true;
                m_checkButton.Text = "Break";
                try
                {
                    myProcess.Start();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // a registered file that cannot be run is told as a missing one is, and
                    // leaves neither a process nor its file behind
                    myProcess.Dispose();
                    myProcess = null;
                    running = false;
                    m_checkButton.Text = "Check";
                    File.Delete(m_flat ? filename : filename + ".pl");
                    MessageBox.Show(string.Format("{0} cannot be run.", executable), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Reading can only begin after Start; stdout arrives line by line through
                // ProcessOutputHandler.
                myProcess.BeginOutputReadLine();
                m_errors = myProcess.StandardError.ReadToEndAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. Invoke moves the report to the UI thread and throws
        /// InvalidOperationException once the form's handle is gone, for example after the form
        /// closes and kills the process.
        /// </summary>
        void p_Exited(object sender, EventArgs e)
        {
            // the footer comes after the last output line
            myProcess.WaitForExit();
            try
            {
                Invoke(new Action(p_Exited_safe));
            }catch(InvalidOperationException){}
        }
        /// <summary>
        /// UI-thread half of the exit handling. m_errors.Result blocks until the checker's error
        /// stream is read to its end.
        /// </summary>
        void p_Exited_safe()
        {
            running = false;
            m_checkButton.Text = "Check";

            m_resultBox.Text += System.Environment.NewLine;
            m_resultBox.Text += System.Environment.NewLine;
            // For a process that ran 2.5 seconds this prints "Ended after 2.5s".
            m_resultBox.Text += string.Format("Ended after {0}s", myProcess.ExitTime.Subtract(myProcess.StartTime).TotalSeconds);
            if (!m_flat)
            {
                // Only the hierarchical checker's codes are interpreted; any other code adds no
                // status text.
                switch (myProcess.ExitCode)
                {
                    case -1:
                        m_resultBox.Text += ": Break."; break;
                    case 0:
                        m_resultBox.Text += ": No run found."; break;
                    case 1:
                        m_resultBox.Text += ": Found a run but no solution."; break;
                    case 2:
                        m_resultBox.Text += ": Solution found."; break;
                }
            }
            m_resultBox.Text += System.Environment.NewLine;
            m_resultBox.Text += System.Environment.NewLine;
            m_resultBox.Text += System.Environment.NewLine;
            m_resultBox.Text += "Error-Messages:" + System.Environment.NewLine + "------" + System.Environment.NewLine;
            m_resultBox.Text += m_errors.Result;

            File.Delete(m_flat ? filename : filename + ".pl");
        }


        private void addButton_Click(object sender, EventArgs e)
        {
            addPage();
        }

        /// <summary>
        /// Removes both the requirement and its page, so list and tabs stay in the same order, and
        /// then rebuilds the text.
        /// </summary>
        private void delButton_Click(object sender, EventArgs e)
        {
            if ((sender as Button).Tag is TabPage)
            {
                TabPage el = (sender as Button).Tag as TabPage;
                if (el.Tag is RequirementNode)
                {
                    m_requirements.Remove(el.Tag as RequirementNode);
                }
                tabControl1.TabPages.Remove(el);
                updateRequirement();
                this.Refresh();
            }
        }

        /// <summary>
        /// Flat mode converts only the first requirement and returns, so it needs at least one
        /// requirement. Otherwise reachable requirements come first, then unreachable ones,
        /// numbered consecutively. For example, with [A unreachable, B reachable], B gets "0" and A
        /// gets "1".
        /// </summary>
        private void updateRequirement()
        {
            List<string> reqs = new List<string>();
            int i = 0;
            if (m_flat)
            {
                HyTechConverter converter = new HyTechConverter(LocationManager.GetInstance().rootLocation);
                m_requirementBox.Text = converter.convert(m_requirements[0]);
                return;
            }
            foreach (RequirementNode node in m_requirements.FindAll(r => r.reachable))
            {
                reqs.Add(m_flat ? node.ToCLPFlat((i++).ToString()) : node.toCLPHier((i++).ToString()));
            }
            foreach (RequirementNode node in m_requirements.FindAll(r => !r.reachable))
            {
                reqs.Add(m_flat ? node.ToCLPFlat((i++).ToString()) : node.toCLPHier((i++).ToString()));
            }
  
            // Parameters are the root's own variables starting with "Param". When there is at
            // least one, the first requirement's parameter printout is added as one more item.
            if (!m_flat && m_printParametersCheckbox.Checked)
            {
                String params_list = String.Format("[{0}]", LocationManager.GetInstance().rootLocation.ownVariables.FindAll(s => s.StartsWith("Param")).ToCommaList());
                if (params_list != "[]")
                    reqs.Add(String.Format("{0}", m_requirements[0].printParameters(false)));
            }
            m_requirementBox.Text = reqs.ToCommaList();
        }

        /// <summary>
        /// Index 0 is "Reachable" and index 1 is "Not Reachable", matching the item order in
        /// addPage.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = (sender as ComboBox).SelectedIndex;
            RequirementNode requirement = (sender as ComboBox).Tag as RequirementNode;
            if (requirement != null)
                requirement.reachable = (i == 0);
            updateRequirement();
        }

        /// <summary>
        /// Leaves one fresh requirement page, or none if there is no root location.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.TabPages.Clear();
            m_requirements.Clear();
            addPage();
        }

        /// <summary>
        /// The dialogs' FileOk handlers do the saving and loading.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog1.ShowDialog();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            exportToFile((sender as SaveFileDialog).FileName);
        }

        /// <summary>
        /// Writes two objects in order, the requirement list and then the requirement text;
        /// loadFromFile reads them back in the same order. Errors propagate to the caller.
        /// </summary>
        public void exportToFile(string filename)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(fs, m_requirements);
                b.Serialize(fs, m_requirementBox.Text);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            loadFromFile((sender as OpenFileDialog).FileName);
        }

        /// <summary>
        /// Type lookup goes through ModelBinder. Each requirement is synchronized with the current
        /// root before the tabs are touched, so a failure up to that point leaves the current tabs
        /// intact. A failure while reading the text comes after the tabs have already been
        /// replaced.
        /// </summary>
        public void loadFromFile(string filename)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryFormatter b = new BinaryFormatter();
                b.Binder = new ModelBinder();
                List<RequirementNode> newReqs = (List<RequirementNode>)b.Deserialize(fs);
                ContainerLocation root = LocationManager.GetInstance().rootLocation;
                if (root == null)
                {
                    throw new InvalidOperationException("Root is null");
                }
                foreach (RequirementNode n in newReqs)
                {
                    n.synchronize(root);
                }
                m_requirements.Clear();
                tabControl1.TabPages.Clear();
                foreach (RequirementNode n in newReqs)
                {
                    m_requirements.Add(n);
                    addPage(n, n.reachable);
                }
                m_requirementBox.Text = (string)b.Deserialize(fs);
            }
            catch (IndexOutOfRangeException)
            {
                MessageBox.Show("The loaded requirement is not compatible.",
                            "Not compatible",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show("An error occured: " + e.Message,
                            "Error while loading",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Stops a running checker when the form closes.
        /// </summary>
        private void RequirementForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (myProcess != null && !myProcess.HasExited)
                myProcess.Kill();
        }

        /// <summary>
        /// Appends the text; a non-empty text also gets a line break and brings the result box into
        /// view.
        /// </summary>
        private void printResult(string text)
        {
            m_resultBox.AppendText(text);
            if (text != "")
            {
                m_resultBox.AppendText(Environment.NewLine);
                ShowResultBox();
            }
        }

        /// <summary>
        /// Drops the Right anchor while resizing so the left-hand controls keep their width as the
        /// form widens, then restores it. With the designer sizes the width is 12 + 299 + 270 + 17
        /// = 598.
        /// </summary>
        private void ShowResultBox()
        {
            if (!m_resultBox.Visible)
            {
                m_requirementBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                m_resultBox.Show();
                m_hideResultButton.Show();
                ClientSize = new Size(tabControl1.Location.X + tabControl1.Width + m_resultBox.Width + 17, ClientSize.Height);
                m_requirementBox.Anchor = m_requirementBox.Anchor | AnchorStyles.Right;
                tabControl1.Anchor = tabControl1.Anchor | AnchorStyles.Right;
            }
        }
        /// <summary>
        /// Uses the same anchor trick as ShowResultBox; with the designer sizes the width becomes
        /// 12 + 299 + 12 = 323.
        /// </summary>
        private void HideResultBox()
        {
            if (m_resultBox.Visible)
            {
                m_requirementBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                // narrowed before the box is hidden: Mono re-anchors a hidden control without moving it
                ClientSize = new Size(tabControl1.Location.X + tabControl1.Width + 12, ClientSize.Height);
                m_resultBox.Hide();
                m_hideResultButton.Hide();
                m_requirementBox.Anchor = m_requirementBox.Anchor | AnchorStyles.Right;
                tabControl1.Anchor = tabControl1.Anchor | AnchorStyles.Right;
            }
        }

        private void m_hideResultButton_Click(object sender, EventArgs e)
        {
            HideResultBox();
        }

        private void printCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            updateRequirement();
        }

        /// <summary>
        /// Puts each output line on a new line of its own.
        /// </summary>
        private void write_string_safe(string s)
        {
            m_resultBox.AppendText(System.Environment.NewLine + s);
        }

        /// <summary>
        /// Runs on a worker thread. Empty lines are dropped, and the synchronous Invoke keeps the
        /// lines in order.
        /// </summary>
        private void ProcessOutputHandler(object sendingProcess,
    DataReceivedEventArgs outLine)
        {
            // Collect the command output. 
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                Action<string> act = new Action<string>(write_string_safe);
                Invoke(act, outLine.Data);
            }
        }
    }
}
