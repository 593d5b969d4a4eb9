/*
 * The main window of a hybrid automaton editor, wiring the menus, the canvas mouse events and the
 * right-click menu to LocationManager and the action Manager. Canvas mouse events go to the action
 * Manager first; an unhandled left press starts a drag. The right-click menu is rebuilt on each
 * opening from what lies under the cursor, and each clicked item is dispatched by its tag to an
 * action object or dialog. The last canvas mouse position and the flat mode are shared by these
 * handlers, and m_path links the File menu to the open and save dialogs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using HybridAutomaton.Automaton;
using HybridAutomaton.Actions;

namespace HybridAutomaton
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Backing field for flat; true means the HyTech backend is chosen and only flat automata
        /// may be edited. Load sets it to false directly.
        /// </summary>
        private bool m_flat;
        /// <summary>
        /// Last position seen by MouseMove. The context menu, its item handlers and the export and
        /// import dialogs read this instead of an event position, because by then the pointer has
        /// left the canvas.
        /// </summary>
        private Point m_mousePosition;
        /// <summary>
        /// File tied to the current automaton. It is null at start, after New and after a failed
        /// open, and MenuActivate enables Save and Revert only when it is not null.
        /// </summary>
        private string m_path;

        public MainForm()
        {
            InitializeComponent();
            m_path = null;
        }

        /// <summary>
        /// Mono's Refresh does not paint the child controls at once: the canvas is painted here, so
        /// that hit tests and getError after a Refresh see the automaton as drawn.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            paintArea.Update();
        }

        /****************************************************************
         *                                                              *
         * Event Handling                                               *
         *                                                              *
         ****************************************************************/

        private void paintarea_MouseDown(object sender, MouseEventArgs e)
        {
            // Selection follows the press point, but the active location is worked out from
            // m_mousePosition, the last MouseMove point, which is normally the same place.
            Location l = LocationManager.GetInstance().locationAt(e.Location);
            LocationManager.GetInstance().selectedLocation = l;
            LocationManager.GetInstance().determineActiveLocation(m_mousePosition);

            // A drag only starts when the Manager did not consume the press and the left button is
            // down.
            if(!Manager.getInstance().handleMouseEvent(Actions.Manager.MouseEvent.Down, e) && e.Button == MouseButtons.Left)
            {
                if (LocationManager.GetInstance().entityAt(e.Location) != null)
                {
                    Entity entity = LocationManager.GetInstance().entityAt(e.Location);
                    // The offset keeps the grab point fixed on the entity: a press at (120,80) on
                    // an entity at (100,50) gives an offset of (20,30). The DragEntity is not kept
                    // in a variable here.
                    new DragEntity(entity, new Point(e.X - entity.X, e.Y - entity.Y));

                }

            }
            
            Refresh();
        }

        private void paintarea_MouseUp(object sender, MouseEventArgs e)
        {

            // The release is always forwarded; its return value is not used.
            Manager.getInstance().handleMouseEvent(Actions.Manager.MouseEvent.Up, e);
            Refresh();
        }

        private void paintarea_MouseMove(object sender, MouseEventArgs e)
        {
            Manager.getInstance().handleMouseEvent(Actions.Manager.MouseEvent.Move, e);
            m_mousePosition = e.Location;
            // Active location and transition are recomputed on every move, so the context menu,
            // double-click editing and Edit Location act on whatever was last under the pointer.
            LocationManager.GetInstance().determineActiveLocation(e.Location);
            LocationManager.GetInstance().determineActiveTransition(e.Location);
            Refresh();
        }


        /******************************************
         *               Context Menu             *
         * ****************************************/

        private enum toolTags
        {
            /// <summary>
            /// Values are stored in each menu button's Tag and switched on in
            /// paintAreaContex_ItemClicked; header labels and separators carry no Tag.
            /// </summary>
            removeAnchor, addAnchor, removeTransition, newTransition,
            deleteLocation, newSimpleLocation, newConcurrentLocation, newComposedLocation,
            setInital,
            collapse, clone, export, import, addAlternative, removeAlternatives
        }

        private ToolStripItem createToolButton(string name, toolTags tag)
        {
            // Tag holds the toolTags value that ItemClicked casts back.
            ToolStripItem but = new ToolStripButton();
            but.Text = name;
            but.Tag = tag;
            return but;
        }

        private void initContextMenu(string name)
        {
            // The header label has no Tag, so clicking it is ignored by ItemClicked.
            ToolStripLabel label = new ToolStripLabel();
            label.Text = name;
            label.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            paintAreaContex.Items.Add(label);
            paintAreaContex.Items.Add(new ToolStripSeparator());
        }

 

        private void paintAreaContex_Opening(object sender, CancelEventArgs e)
        {
            paintArea.Refresh();
            // The menu is built from scratch on every opening, which replaces the designer's "new
            // location" item.
            paintAreaContex.Items.Clear();
            e.Cancel = false;
            LocationManager.GetInstance().selectedLocation = null;
            Entity entity = LocationManager.GetInstance().entityAt(m_mousePosition);
            Transition transition = LocationManager.GetInstance().activeTransition;
            // A transition under the cursor wins over a location: if activeTransition is set, only
            // transition items are offered. Remove Anchor Point also needs the entity at the
            // cursor to be an AnchorPoint.
            if (transition != null)
            {
                 initContextMenu("Transition");
                 paintAreaContex.Items.Add(createToolButton("Remove Transition", toolTags.removeTransition));
                 paintAreaContex.Items.Add(createToolButton("Add Anchor Point", toolTags.addAnchor));
                 if (entity is AnchorPoint)
                 {
                    paintAreaContex.Items.Add(createToolButton("Remove Anchor Point", toolTags.removeAnchor));
                 }                
            }
            else if (entity is Location)
            {
                Location l = (entity as Location);

                initContextMenu(l.name);
                // A location with no father, or one directly under a ConcurrentLocation, gets no
                // Add Transition item.
                if (l.Father != null && !(l.Father is ConcurrentLocation))
                {
                    paintAreaContex.Items.Add(createToolButton("Add Transition", toolTags.newTransition));
                }
                paintAreaContex.Items.Add(createToolButton("Delete Location", toolTags.deleteLocation));

                // Adding the text "-" makes the collection create a separator, which has no Tag.
                paintAreaContex.Items.Add("-");
                if (l is ContainerLocation)
                {
                    // In flat mode a ConcurrentLocation may only hold composed locations and a
                    // ComposedLocation only simple ones. For example, right-clicking a concurrent
                    // container in flat mode offers just Add Composed Location. In hierarchical
                    // mode both items appear for any container.
                    if (!flat || l is ConcurrentLocation)
                    {
                        paintAreaContex.Items.Add(createToolButton("Add Composed Location", toolTags.newComposedLocation));
                    }
                    if (!flat || l is ComposedLocation)
                    {
                        paintAreaContex.Items.Add(createToolButton("Add Simple Location", toolTags.newSimpleLocation));
                    }

                }
                // Concurrent locations can be nested inside composed ones only in hierarchical
                // mode.
                if (l is ComposedLocation && !flat)
                {
                    paintAreaContex.Items.Add(createToolButton("Add Concurrent Location", toolTags.newConcurrentLocation));
                }
    

                paintAreaContex.Items.Add("-");

                // Only children of a composed location can be marked initial.
                if (l.Father is ComposedLocation)
                {
                    paintAreaContex.Items.Add(createToolButton("Make this initial Location", toolTags.setInital));
                }

                // Clone, export and alternatives are offered only for direct children of a
                // concurrent location.
                if (l.Father is ConcurrentLocation)
                {
                    paintAreaContex.Items.Add(createToolButton("Clone", toolTags.clone));
                    paintAreaContex.Items.Add(createToolButton("Export", toolTags.export));
                    paintAreaContex.Items.Add(createToolButton("Add Alternative", toolTags.addAlternative));

                    if (l.hasAlternatives())
                    {
                        paintAreaContex.Items.Add(createToolButton("Remove Alternatives", toolTags.removeAlternatives));
                    }
                }

                if (l is ConcurrentLocation)
                {
                    paintAreaContex.Items.Add(createToolButton("Import", toolTags.import));
                }

                paintAreaContex.Items.Add("-");
                paintAreaContex.Items.Add(createToolButton(l.collapsed ? "Uncollapse" : "Collapse", toolTags.collapse));
            }
            else
            {
                // On empty canvas a root can be added only while none exists; otherwise e.Cancel
                // is set and no menu appears.
                initContextMenu("HieroMate");
                if (!LocationManager.GetInstance().hasRootLocation())
                {
                    paintAreaContex.Items.Add(createToolButton("Add Concurrent Location", toolTags.newConcurrentLocation));
                    if (!flat)
                    {
                        paintAreaContex.Items.Add(createToolButton("Add Composed Location", toolTags.newComposedLocation));
                    }
                } 
                else
                {
                    e.Cancel = true;
                }
            }

            paintAreaContex.Items.Add(new ToolStripButton());
            paintAreaContex.Items.RemoveAt(paintAreaContex.Items.Count-1);
        }

        private void paintAreaContex_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Header labels and separators have a null Tag and do nothing.
            if (e.ClickedItem.Tag == null)
            {
                return;
            }
            // Mono leaves the menu open over the canvas while the handler shows a dialog
            paintAreaContex.Close();
            // The cast holds because every item with a Tag was made by createToolButton.
            switch ((toolTags)e.ClickedItem.Tag)
            {
                case toolTags.removeAlternatives:
                    // This case and the clone, anchor, export and import cases look the entity up
                    // again at m_mousePosition instead of using one saved at opening.
                    new RemoveAlternatives(false, LocationManager.GetInstance().entityAt(m_mousePosition) as Location);
                    break;
                case toolTags.addAlternative:
                    Location l = (LocationManager.GetInstance().entityAt(m_mousePosition) as Location);
                    new AddAlternative(l);
                    break;
                case toolTags.export: 
                    // Export and import only show their dialogs; the work happens in the matching
                    // FileOk handlers, which read m_mousePosition once more.
                    m_exportDialog.ShowDialog(); 
                    break;
                case toolTags.import:
                    m_importDialog.ShowDialog();
                    break;
                case toolTags.clone:
                    (LocationManager.GetInstance().entityAt(m_mousePosition) as Location).Clone();
                    break;
                case toolTags.removeAnchor:
                    new RemoveAnchor(LocationManager.GetInstance().entityAt(m_mousePosition) as AnchorPoint);
                    break;
                case toolTags.addAnchor:
                    // The anchor goes on the active transition at the last canvas mouse position.
                    new AddAnchor(LocationManager.GetInstance().activeTransition, m_mousePosition);
                    break;
                case toolTags.removeTransition:
                    new RemoveTransition(LocationManager.GetInstance().activeTransition, false);
                    break;
                case toolTags.newTransition:
                    new CreateTransition(LocationManager.GetInstance().activeLocation);
                    break;
                case toolTags.newSimpleLocation:
                    // The "as" cast gives null when the active location is not a container.
                    addSimpleLocation(LocationManager.GetInstance().activeLocation as ContainerLocation);
                    break;
                case toolTags.newConcurrentLocation:
                    addConcurrentLocation(LocationManager.GetInstance().activeLocation as ContainerLocation);
                    break;
                case toolTags.newComposedLocation:
                    addComposedLocation(LocationManager.GetInstance().activeLocation as ContainerLocation);
                    break;
                case toolTags.deleteLocation:
                    new RemoveLocation(LocationManager.GetInstance().activeLocation);
                    break;
                case toolTags.setInital:
                    new MakeLocationInitial(LocationManager.GetInstance().activeLocation);
                    break;
                case toolTags.collapse:
                    Location loc = LocationManager.GetInstance().activeLocation;
                    // Collapse is toggled directly on the location, not through an action class as
                    // the other cases are.
                    loc.collapsed = !loc.collapsed;
                    break;
            }
            Refresh();
        }

        private void addSimpleLocation(ContainerLocation father)
        {
            // Each add method follows the same order: build the create action, centre it at the
            // mouse, let the property dialog fill it in, then call execute on OK or cancel
            // otherwise.
            CreateLocation loc = new CreateSimpleLocation(father);
            loc.setCenter(m_mousePosition);

            // The dialog is given the current flat mode along with the action.
            LocationPropertyForm locationProperties = new LocationPropertyForm(loc, flat);
            if (locationProperties.ShowDialog() == DialogResult.OK)
            {
                loc.execute();
            }
            else
            {
                loc.cancel();
            }
            Refresh();
        }

        private void addComposedLocation(ContainerLocation father)
        {
            CreateLocation loc = new CreateComposedLocation(father);
            loc.setCenter(m_mousePosition);
            LocationPropertyForm locationProperties = new LocationPropertyForm(loc, flat);
            if (locationProperties.ShowDialog() == DialogResult.OK)
            {
                loc.execute();
            }
            else
            {
                loc.cancel();
            }
            Refresh();
        }

        private void addConcurrentLocation(ContainerLocation father)
        {
            CreateLocation loc = new CreateConcurrentLocation(father);
            loc.setCenter(m_mousePosition);
            LocationPropertyForm locationProperties = new LocationPropertyForm(loc, flat);
            if (locationProperties.ShowDialog() == DialogResult.OK)
            {
                loc.execute();
            }
            else
            {
                loc.cancel();
            }
            Refresh();
        }


        private void paintArea_DoubleClick(object sender, EventArgs e)
        {
            editLocation();
        }

        private void editLocation()
        {
            // Nothing happens when no location is active, so a double-click on empty canvas opens
            // no dialog.
            if (LocationManager.GetInstance().activeLocation != null)
            {
                // EditLocation is built without an argument; the form gets only the action and the
                // flat mode.
                EditLocation action = new EditLocation();
                LocationPropertyForm locationProperties = new LocationPropertyForm(action, flat);
                if (locationProperties.ShowDialog() == DialogResult.OK)
                {
                    action.execute();
                }
                else
                {
                    action.cancel();
                }
            }
        }


        private void m_saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // The path is stored before saving, so later Save and Revert use this file.
            m_path = m_saveFileDialog.FileName;
            LocationManager.save(m_path);
        }

        private void m_openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            m_path = m_openFileDialog.FileName;
            try
            {
                // Load, then force a paint so that errors raised while drawing are caught; a file
                // that loads but cannot be drawn counts as a failed open.
                LocationManager.load(m_path);
                Refresh();
                Exception exception = paintArea.getError();
                if (exception != null)
                {
                    throw exception;
                }
                // Flat mode can only stay on if the loaded automaton is flat; loading a
                // hierarchical file turns it off, and a load never turns it on.
                flat = flat && LocationManager.GetInstance().isFlat();
                // The action Manager is cleared after a successful load, as it is for New.
                Manager.getInstance().clear();
            }
            catch (Exception)
            {
                // Any failure resets the path, the automaton and the Manager, so a half-loaded
                // automaton is not kept.
                m_path = null;
                LocationManager.clear();
                Manager.getInstance().clear();
                Refresh();
                MessageBox.Show("Could not open Hybid Automaton file.", "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool flat
        {
            get
            {
                return m_flat;
            }
            set
            {
                // Setting the current value does nothing. Turning flat off always succeeds;
                // turning it on needs LocationManager to report a flat automaton, otherwise a
                // warning is shown and nothing changes. The menu check marks and paintArea.flat
                // are kept in step with m_flat.
                if (flat != value)
                {
                    if (!value || LocationManager.GetInstance().isFlat())
                    {
                        m_flat = value;
                        m_flatButton.Checked = value;
                        m_hierarchicalButton.Checked = !value;
                        paintArea.flat = value;
                    }
                    else
                    {
                        MessageBox.Show("The actual automaton is not flat, please flatten it or start a new automaton!", "Automaton not flat", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            } 
        }
        private void FileMenuClick(object sender, EventArgs e)
        {

            // Each branch compares the sender with one menu item, so only one of them runs per
            // click.
            if (sender == m_openMenuItem)
            {
                m_openFileDialog.ShowDialog();
            }
            if (sender == m_saveAsMenuItem)
            {
                m_saveFileDialog.ShowDialog();
            }
            if (sender == m_newMenuItem)
            {
                // New clears both the automaton and the Manager and forgets the path, so Save and
                // Revert are disabled afterwards.
                LocationManager.clear();
                Manager.getInstance().clear();
                m_path = null;
            }
            if (sender == m_exitMenuItem)
            {
                Application.Exit();
            }
            if (sender == m_saveMenuItem)
            {
                LocationManager.save(m_path);
            }
            if (sender == m_revertMenuItem)
            {
                // reverting opens the saved file again, with what Open checks and tells
                m_openFileDialog.FileName = m_path;
                // The open handler is called directly with a fresh CancelEventArgs, without
                // showing the dialog, so a failed revert clears everything just like a failed
                // open.
                m_openFileDialog_FileOk(m_openFileDialog, new CancelEventArgs());
            }
            // Every File item ends with a redraw.
            Refresh();
        }

        private void m_mainMenu_MenuActivate(object sender, EventArgs e)
        {
            // Enabled states and undo/redo labels are worked out each time the menu bar is
            // activated.
            m_editLocationMenuItem.Enabled =  LocationManager.GetInstance().activeLocation != null;
            m_saveMenuItem.Enabled = m_path != null;
            m_revertMenuItem.Enabled = m_path != null;

            //undo-redo
            m_undoMenuItem.Enabled = Manager.getInstance().canUndo();
            // The label gets the Manager's description appended, for example "&Undo " followed by
            // undoString().
            m_undoMenuItem.Text = "&Undo " + Manager.getInstance().undoString();
            m_redoMenuItem.Enabled = Manager.getInstance().canRedo();
            m_redoMenuItem.Text = "&Redo " + Manager.getInstance().redoString();
        }

        private void variablesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void m_undoMenuItem_Click(object sender, EventArgs e)
        {
            // Undo runs only when the Manager reports something to undo; the redraw happens either
            // way.
            if (Manager.getInstance().canUndo())
                Manager.getInstance().undo();
            this.Refresh();
        }

        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Manager.getInstance().canRedo())
                Manager.getInstance().redo();
            this.Refresh();
        }

        private void editLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editLocation();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Writing the field bypasses the flat setter, so no check marks or canvas mode are
            // changed; the designer already checks the hierarchical item.
            m_flat = false;
        }

        private void viewCLPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The output form is shown only when its ok() returns true.
            OutputForm output = new OutputForm(flat);
            if (output.ok())
            {
                output.ShowDialog();
            }
        }

        private void requirementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The verify dialog receives the current flat mode.
            RequirementForm output = new RequirementForm(flat);
            output.ShowDialog();
        }


        private void m_hierarchicalButton_Click(object sender, EventArgs e)
        {
            // Going through the setter keeps the check marks in step.
            flat = false;
        }

        private void m_flatButton_Click(object sender, EventArgs e)
        {
            // May be refused with a warning when the automaton is not flat.
            flat = true;
        }

        private void m_exportDialog_FileOk(object sender, CancelEventArgs e)
        {
             (LocationManager.GetInstance().entityAt(m_mousePosition) as Location).exportToFile(m_exportDialog.FileName);
        }

        private void m_importDialog_FileOk(object sender, CancelEventArgs e)
        {
            try
            {
                // The file is read into the container under the last mouse position, then painted
                // so drawing errors surface.
                HybridAutomaton.Automaton.Location.createFromFile(m_importDialog.FileName, LocationManager.GetInstance().entityAt(m_mousePosition) as ContainerLocation);
                Refresh();              
                Exception exception = paintArea.getError();
                if (exception != null)
                {
                    throw exception;
                }
                // Same rule as on open: an imported non-flat part turns flat mode off.
                flat = flat && LocationManager.GetInstance().isFlat();
            }
            catch (Exception)
            {
                // Unlike a failed open, a failed import does not clear the automaton; it only
                // redraws and reports.
                Refresh();
                MessageBox.Show("Could not open Hybid Automaton file.", "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

 
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }


        /**************************************************
         *              Path Setters                      *
         * ************************************************/

        void findPathDialog(string filename, string programName, string keyname)
        {
            // CreateSubKey opens the key under the current user, creating it if needed.
            Microsoft.Win32.RegistryKey key =
                     Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\HieroMate");

            // The stored value becomes the dialog's initial file name only if it is a string;
            // otherwise the name starts empty.
            object path = key.GetValue(keyname, "");
            string config = path is String ? path as String : "";
            openSpecificFileDialog.FileName = config;
            openSpecificFileDialog.Title = String.Format("Find the {0} executable", programName);
            // The filter lets only the exact file name be picked, e.g. "hytech.exe|hytech.exe".
            openSpecificFileDialog.Filter = String.Format("{0}|{0}", filename);
            if (openSpecificFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The registry value is written only when the dialog returns OK; cancelling keeps
                // the earlier value.
                key.SetValue(keyname, openSpecificFileDialog.FileName, Microsoft.Win32.RegistryValueKind.String);
            }
            key.Close();
        }
        private void pathToHyTechToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stored under the value name "hytech".
            findPathDialog("hytech.exe", "HyTech", "hytech");
        }

        private void pathToSWIToolStripMenuItem_Click(object sender, EventArgs e) {
            // Stored under the value name "swiprolog".
            findPathDialog("plcon.exe", "SWI Prolog", "swiprolog");
        }

    }
}
