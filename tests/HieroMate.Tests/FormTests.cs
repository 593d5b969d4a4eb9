/*
 * Drives the WinForms windows inside the test process: the main window with its canvas, the
 * location property dialog and the code view. Private handlers and fields are reached by name
 * through Example.Call and Example.Field, so renaming those members breaks these tests at run time
 * rather than at compile time. Each test rebuilds or resets the shared model first. Undo and redo
 * go through the Manager singleton, and its canUndo and undoString show what an action recorded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HybridAutomaton;
using HybridAutomaton.Actions;
using HybridAutomaton.Automaton;
using Xunit;

public class FormTests
{
    [Fact]
    public void TheEmptyCanvasOffersARootLocation()
    {
        Example.Reset();
        using (MainForm main = new MainForm())
        {
            Assert.Equal("HieroMate", main.Text);
            // The menu items are filled in by the opening handler, which the test calls directly
            // with a fresh CancelEventArgs.
            ContextMenuStrip menu = main.Controls.OfType<PaintArea>().Single().ContextMenuStrip;
            CancelEventArgs opening = new CancelEventArgs();
            Example.Call(main, "paintAreaContex_Opening", menu, opening);
            Assert.False(opening.Cancel);
            // Null item texts are mapped to "" so the separator compares as empty; with no root
            // only the two root kinds are offered.
            Assert.Equal(new[] { "HieroMate", "", "Add Concurrent Location", "Add Composed Location" },
                menu.Items.Cast<ToolStripItem>().Select(i => i.Text ?? "").ToArray());

            // once there is a root the empty canvas offers nothing
            new ConcurrentLocation("sys", null).X = 400;
            // The canvas is painted once so the new root is drawn before the menu is opened again.
            Paint(main.Controls.OfType<PaintArea>().Single());
            Example.Call(main, "paintAreaContex_Opening", menu, opening);
            // Cancel set to true means the menu is not shown at all.
            Assert.True(opening.Cancel);
        }
    }

    [Fact]
    public void RefreshDrawsTheCanvasAtOnceSoThatADrawingErrorIsSeen()
    {
        Example.Build();
        using (MainForm main = new MainForm())
        {
            main.Show();
            // drawn before the events are handled: a mouse move asks the transitions drawn
            main.Refresh();
            Application.DoEvents();
            PaintArea canvas = main.Controls.OfType<PaintArea>().Single();
            // getError holds the exception kept from the last paint; null means the drawing
            // succeeded.
            Assert.Null(canvas.getError());
            // Without b's drawer the next paint throws. Because Refresh paints at once, the kept
            // error is already there when Refresh returns.
            Example.b.drawer = null;
            main.Refresh();
            Assert.IsType<NullReferenceException>(canvas.getError());
        }
    }

    /// <summary>
    /// Reads a private menu item of the main window by its field name.
    /// </summary>
    static ToolStripMenuItem Item(MainForm main, string name)
    {
        return (ToolStripMenuItem)Example.Field(main, name);
    }

    [Fact]
    public void CtrlZAndCtrlYWithNothingToUndoOrRedoDoNothing()
    {
        Example.Build();
        using (MainForm main = new MainForm())
        {
            main.Show();
            // Each shortcut is passed to the private ProcessCmdKey as a message carrying its key
            // code, while the undo history is empty.
            foreach (Keys keys in new[] { Keys.Control | Keys.Z, Keys.Control | Keys.Y })
                Example.Call(main, "ProcessCmdKey", Message.Create(main.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero), keys);
            // The root is still the same object, so neither shortcut replaced the model or failed.
            Assert.Same(Example.sys, LocationManager.GetInstance().rootLocation);
        }
    }

    [Fact]
    public void NewRevertAndAFailedOpenOrRevertForgetTheUndoHistory()
    {
        // The temporary file gets a saved copy of the example, so New, Revert and Open have a real
        // path to work with.
        string file = System.IO.Path.GetTempFileName();
        Example.Build();
        LocationManager.save(file);
        using (MainForm main = new MainForm())
        {
            main.Show();
            OpenFileDialog open = (OpenFileDialog)Example.Field(main, "m_openFileDialog");
            open.FileName = file;
            // The four actions each replace the model: New, Revert, Open of a file overwritten
            // with text that is no model, and Revert of that same unreadable file, which must
            // report one Problem box just as Open does.
            Action[] replacements = {
                () => Item(main, "m_newMenuItem").PerformClick(),
                () => Item(main, "m_revertMenuItem").PerformClick(),
                () => {
                    System.IO.File.WriteAllText(file, "not a model");
                    Assert.Equal(new[] { "Problem" }, Example.MessageBoxes(() => Example.Call(main, "m_openFileDialog_FileOk", open, new CancelEventArgs())));
                },
                // reverting to a file that cannot be read any more is told as Open tells it
                () => Assert.Equal(new[] { "Problem" }, Example.MessageBoxes(() => Item(main, "m_revertMenuItem").PerformClick())) };
            // Before each action the model is rebuilt, one undoable step is recorded and m_path is
            // set, so that the action has both a history to forget and a file to revert to.
            foreach (Action replace in replacements)
            {
                Example.Build();
                new MakeLocationInitial(Example.b);
                main.GetType().GetField("m_path", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, file);
                replace();
                // Whether the replacement succeeds or fails, no undo step may survive it.
                Assert.False(Manager.getInstance().canUndo());
            }
        }
        System.IO.File.Delete(file);
    }

    [Fact]
    public void TheLocationDialogCreatesTheRootWithItsVariable()
    {
        Example.Reset();
        // A null parent makes the created location the root. The dialog only fills the command,
        // and nothing exists until execute runs.
        CreateLocation create = new CreateConcurrentLocation(null);
        using (LocationPropertyForm dialog = new LocationPropertyForm(create, false))
        {
            dialog.Show();
            Example.Find<TextBox>(dialog, "m_nameBox").Text = "sys";
            Example.Find<TextBox>(dialog, "m_variableBox").Text = "X";
            // The variable typed into m_variableBox is added with the button before OK is pressed.
            Example.Find<Button>(dialog, "m_addVariableButton").PerformClick();
            Example.Find<TextBox>(dialog, "m_initBox").Text = "X=0";
            Example.Find<Button>(dialog, "m_okButton").PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
        create.execute();
        ContainerLocation root = LocationManager.GetInstance().rootLocation;
        Assert.Equal("sys", root.name);
        Assert.Equal(new[] { "X" }, root.ownVariables.ToArray());
        // The init box text is parsed with the init role, which selects the init clause form
        // checked next.
        Assert.Equal(Constraint.RoleType.init, root.init.constraint.Role);
        Assert.Equal("init(sys,[X],[]):-{X=0}.", LocationManager.GetInstance().ToCLP().Single(l => l.StartsWith("init(sys")));
    }

    [Fact]
    public void EditingALocationShowsItsValuesAndIsUndoneAndRedone()
    {
        Example.Build();
        // EditLocation acts on the location marked Active, here a.
        Example.a.Active = true;
        EditLocation edit = new EditLocation();
        using (LocationPropertyForm dialog = new LocationPropertyForm(edit, false))
        {
            dialog.Show();
            Assert.Equal("X'=1", Example.Find<TextBox>(dialog, "m_flowBox").Text);
            Assert.Equal("X<=5", Example.Find<TextBox>(dialog, "m_invariantBox").Text);
            // The inherited box shows X, which a gets from sys.
            Assert.Equal("X", Example.Find<TextBox>(dialog, "m_inheritedBox").Text);
            // Each transition puts an events box followed by a guard box into the panel, so index
            // 0 is go's events and index 1 its guard.
            TextBox[] boxes = Example.Find<Panel>(dialog, "m_transitionsPanel").Controls.OfType<TextBox>().ToArray();
            Assert.Equal("go", boxes[0].Text);
            Assert.Equal(Example.go.guard.constraint.ToString(), boxes[1].Text);

            boxes[0].Text = "go,stop";
            boxes[1].Text = "X>=3";
            Example.Find<TextBox>(dialog, "m_nameBox").Text = "first";
            Example.Find<Button>(dialog, "m_okButton").PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
        edit.execute();
        Assert.Equal("first", Example.a.name);
        Assert.Equal("go,stop", Example.go.events);
        Assert.Equal("X>=3", Example.go.guard.constraint.ToString());

        // The whole dialog is one undo step. Undo restores name, events and guard together, and
        // the guard prints again with two spaces around "and".
        Assert.Equal("editing location", Manager.getInstance().undoString());
        Manager.getInstance().undo();
        Assert.Equal("a", Example.a.name);
        Assert.Equal("go", Example.go.events);
        Assert.Equal("X>=5  and  X'=0", Example.go.guard.constraint.ToString());
        Manager.getInstance().redo();
        Assert.Equal("X>=3", Example.go.guard.constraint.ToString());

        // a dialog left as it was records nothing; a rename alone is undone
        Manager.getInstance().clear();
        // On the first pass a is still active and keeps its name "first", so nothing is recorded.
        // The Active switch at the end of the loop makes the second pass rename aut, which is
        // recorded.
        foreach (string name in new[] { "first", "automaton" })
        {
            EditLocation again = new EditLocation();
            using (LocationPropertyForm dialog = new LocationPropertyForm(again, false))
            {
                dialog.Show();
                Example.Find<TextBox>(dialog, "m_nameBox").Text = name;
                Example.Find<Button>(dialog, "m_okButton").PerformClick();
            }
            again.execute();
            Assert.Equal(name == "automaton", Manager.getInstance().canUndo());
            Example.aut.Active = true;
        }
        Manager.getInstance().undo();
        Assert.Equal("aut", Example.aut.name);
    }

    [Fact]
    public void TheHyTechBackendLocksWhatWouldMakeTheAutomatonNonFlat()
    {
        // The true argument selects the HyTech backend. There a simple location may not take an
        // init, and a container may not take a flow or an invariant, matching the rules of isFlat.
        Example.Build();
        Example.a.Active = true;
        using (LocationPropertyForm simple = new LocationPropertyForm(new EditLocation(), true))
        {
            Assert.True(Example.Find<TextBox>(simple, "m_initBox").ReadOnly);
            Assert.False(Example.Find<TextBox>(simple, "m_flowBox").ReadOnly);
        }
        Example.aut.Active = true;
        using (LocationPropertyForm container = new LocationPropertyForm(new EditLocation(), true))
        {
            Assert.False(Example.Find<TextBox>(container, "m_initBox").ReadOnly);
            Assert.True(Example.Find<TextBox>(container, "m_flowBox").ReadOnly);
            Assert.True(Example.Find<TextBox>(container, "m_invariantBox").ReadOnly);
        }
    }

    /// <summary>
    /// Calls OnPaint on the given bitmap, or on a scratch 800x600 one, and returns the error the
    /// canvas kept from that paint.
    /// </summary>
    static Exception Paint(PaintArea area, Bitmap bitmap = null)
    {
        using (Bitmap own = new Bitmap(800, 600))
        using (Graphics g = Graphics.FromImage(bitmap ?? own))
        {
            Example.Call(area, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 800, 600)));
        }
        return area.getError();
    }

    [Fact]
    public void TheCanvasDrawsTheAutomatonAndKeepsADrawingError()
    {
        Example.Build();
        Example.sys.X = 100;
        Example.sys.Y = 100;
        using (PaintArea area = new PaintArea())
        using (Bitmap bitmap = new Bitmap(800, 600))
        {
            Paint(area);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(Color.White);
            Assert.Null(Paint(area, bitmap));
            // the frame of a location is drawn over its white filling
            Rectangle frame = Example.aut.Rect;
            // The frame may fall on the bottom row or the row just above it, so either pixel with
            // a dark red channel (below 128) passes.
            Assert.True(bitmap.GetPixel(frame.X + 10, frame.Bottom).R < 128
                     || bitmap.GetPixel(frame.X + 10, frame.Bottom - 1).R < 128, "no frame");
            // A point 5 pixels inside a's corner lies within both aut and a, and locationAt must
            // return the inner a.
            Assert.Same(Example.a, LocationManager.GetInstance().locationAt(new Point(Example.a.X + 5, Example.a.Y + 5)));

            Example.b.drawer = null;
            // Paint returns the error kept by the canvas instead of letting it escape.
            Assert.IsType<NullReferenceException>(Paint(area));
        }
    }

    [Fact]
    public void TheCodeViewShowsTheGeneratedProgram()
    {
        Example.Build();
        using (OutputForm output = new OutputForm(false))
        {
            Assert.True(output.ok());
            // The view's text box holds exactly the lines of ToCLP, in the same order.
            Assert.Equal(LocationManager.GetInstance().ToCLP(), output.Controls.OfType<TextBox>().Single().Lines);
        }
    }
}
