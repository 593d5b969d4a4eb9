/*
 * Tests the undoable editing actions from start to finish through the LocationManager and Manager
 * singletons, which all tests share; that is why each test first calls Example.Reset or
 * Example.Build. As the assertions show, the built example has the root sys holding aut, which
 * holds a and b; the transition go runs from a to b, and a is initial. Some actions take effect
 * when they are constructed, while others wait for execute or for a mouse event passed to
 * handleMouseEvent. The tests then check the model and the undo and redo stacks.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using HybridAutomaton.Actions;
using HybridAutomaton.Automaton;
using Xunit;

public class ActionTests
{
    static LocationManager LM { get { return LocationManager.GetInstance(); } }
    static Manager Actions { get { return Manager.getInstance(); } }

    [Fact]
    public void CancellingTheFirstLocationLeavesTheCanvasEmpty()
    {
        Example.Reset();
        // A location with no father becomes the root as soon as the action is created; cancel
        // removes it again and leaves no undo step.
        CreateLocation create = new CreateConcurrentLocation(null);
        Assert.True(LM.hasRootLocation());
        create.cancel();
        Assert.False(LM.hasRootLocation());
        Assert.False(Actions.canUndo());
    }

    [Fact]
    public void CreatingTheRootIsUndoneAndRedone()
    {
        Example.Reset();
        CreateLocation create = new CreateComposedLocation(null);
        // The name and the variable are set on the pending action before execute, and redo must
        // restore both.
        create.editName("top");
        create.VarAction.add("X");
        create.execute();
        Assert.Equal("adding location", Actions.undoString());
        Actions.undo();
        Assert.False(LM.hasRootLocation());
        Actions.redo();
        Assert.Equal("top", LM.rootLocation.name);
        Assert.Equal(new[] { "X" }, LM.rootLocation.ownVariables.ToArray());
    }

    [Fact]
    public void DeletingALocationWithAnIncomingTransitionIsOneUndoStep()
    {
        Example.Build();
        // Removing b also takes away go, its incoming transition; canUndo being false after one
        // undo shows that both were a single step.
        new RemoveLocation(Example.b);
        Assert.DoesNotContain(Example.b, Example.aut.children());
        Assert.Empty(Example.a.outTransitions);

        Actions.undo();
        Assert.Contains(Example.b, Example.aut.children());
        Assert.Same(Example.go, Example.a.outTransitions.Single());
        Assert.Same(Example.go, Example.b.inTransitions.Single());
        Assert.False(Actions.canUndo());

        Actions.redo();
        Assert.DoesNotContain(Example.b, Example.aut.children());
        Assert.Empty(Example.a.outTransitions);
    }

    [Fact]
    public void MakingALocationInitialIsUndoable()
    {
        Example.Build();
        new MakeLocationInitial(Example.b);
        Assert.Same(Example.b, Example.aut.initial);
        Actions.undo();
        Assert.Same(Example.a, Example.aut.initial);
        // making the initial location initial again records nothing
        new MakeLocationInitial(Example.a);
        Assert.False(Actions.canUndo());
    }

    [Fact]
    public void ARefusedLocationActionLeavesNothingBehind()
    {
        Example.Build();
        // Both refused constructions throw ArgumentException without leaving a floating action,
        // and sys still has aut as its only child.
        Assert.Throws<System.ArgumentException>(() => new MakeLocationInitial(Example.aut));
        Assert.False(Actions.hasFloatingAction());
        Assert.Throws<System.ArgumentException>(() => new CreateConcurrentLocation(Example.sys));
        Assert.False(Actions.hasFloatingAction());
        Assert.Same(Example.aut, Example.sys.children().Single());
    }

    [Fact]
    public void AddTransitionConnectsTheSiblingUnderTheMouse()
    {
        Example.Build();
        new CreateTransition(Example.b);
        // a is marked Active before the mouse-up at (0, 0), and the new transition ends at a.
        Example.a.Active = true;
        Assert.True(Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(0, 0)));
        Transition back = Example.b.outTransitions.Single();
        Assert.Same(Example.a, back.end);
        Assert.Equal("adding transition", Actions.undoString());
        Actions.undo();
        Assert.Empty(Example.b.outTransitions);

        // a target outside the father cancels the action
        new CreateTransition(Example.b);
        // sys is not a child of aut, the father of b, so the mouse-up cancels the action instead
        // of adding a transition.
        Example.sys.Active = true;
        Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(0, 0));
        Assert.Empty(Example.b.outTransitions);
        Assert.False(Actions.hasFloatingAction());
    }

    static Transition AddTransition(Location start, Location end)
    {
        new CreateTransition(start);
        end.Active = true;
        Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(0, 0));
        // Last throws on an empty list, so this helper fails if the action added nothing.
        return start.outTransitions.Last();
    }

    [Fact]
    public void RedoOfAddTransitionKeepsItsLaterEdits()
    {
        Example.Build();
        Transition back = AddTransition(Example.b, Example.a);
        back.events = "back";
        Actions.undo();
        Actions.redo();
        // Redo puts back the same Transition object, with its later events edit, in both b's out
        // list and a's in list.
        Assert.Same(back, Example.b.outTransitions.Single());
        Assert.Same(back, Example.a.inTransitions.Single(t => t != Example.go));
    }

    [Fact]
    public void UndoingADeletionBringsBackNoUndoneTransition()
    {
        Example.Build();
        AddTransition(Example.b, Example.a);
        Actions.undo();
        new RemoveLocation(Example.a);
        Actions.undo();
        // The transition from b to a was undone before the deletion, so undoing the deletion
        // restores only go.
        Assert.Empty(Example.b.outTransitions);
        Assert.Same(Example.go, Example.a.outTransitions.Single());
        Assert.Empty(Example.a.inTransitions);
    }

    [Fact]
    public void UndoingTheDeletionOfTheInitialLocationMakesItInitialAgain()
    {
        Example.Build();
        new RemoveLocation(Example.a);
        Assert.Null(Example.aut.initial);
        Actions.undo();
        Assert.Same(Example.a, Example.aut.initial);
    }

    [Fact]
    public void TransitionsAreFoundUnderTheMouseAndRemoved()
    {
        Example.Build();
        // b is moved to X = 300 so that go covers an area; drawing into a 1000 by 800 bitmap gives
        // go the region whose bounds are then hit-tested.
        Example.b.X = 300;
        RectangleF drawn;
        using (Bitmap bitmap = new Bitmap(1000, 800))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            Example.sys.draw(g);
            drawn = Example.go.region.GetBounds(g);
        }
        // the curve runs through the middle of what it covers
        LM.determineActiveTransition(new Point((int)(drawn.X + drawn.Width / 2), (int)(drawn.Y + drawn.Height / 2)));
        Assert.Same(Example.go, LM.activeTransition);

        new AddAnchor(Example.go, new Point(300, 300));
        // The anchor is found at (295, 295) even though it was added at (300, 300), so
        // getAnchorPoint accepts a point near the anchor.
        AnchorPoint anchor = Example.go.getAnchorPoint(new Point(295, 295));
        Assert.NotNull(anchor);
        new RemoveAnchor(anchor);
        Assert.Null(Example.go.getAnchorPoint(new Point(295, 295)));

        new RemoveTransition(Example.go, false);
        Assert.Empty(Example.a.outTransitions);
        Assert.Empty(Example.b.inTransitions);
        Assert.Equal("removing transition", Actions.undoString());
        Actions.undo();
        Assert.Same(Example.go, Example.b.inTransitions.Single());
    }

    [Fact]
    public void DraggingMovesTheLocationAndIsUndoable()
    {
        Example.Build();
        Example.a.X = 100;
        Example.a.Y = 100;
        // The grab offset is (5, 5), so moving the mouse to (305, 205) puts the location's corner
        // at (300, 200).
        new DragEntity(Example.a, new Point(5, 5));
        Actions.handleMouseEvent(Manager.MouseEvent.Move, Example.Mouse(305, 205));
        Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(305, 205));
        Assert.Equal(new Point(300, 200), Example.a.Rect.Location);
        Assert.Equal("moving location", Actions.undoString());
        Actions.undo();
        Assert.Equal(new Point(100, 100), Example.a.Rect.Location);

        // a click without a move records nothing
        new DragEntity(Example.a, new Point(5, 5));
        // A click with no move records nothing: the redo entry from the undo above stays, and the
        // undo stack stays empty.
        Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(105, 105));
        Assert.Equal("moving location", Actions.redoString());
        Assert.False(Actions.canUndo());
    }

    static IEnumerable<string> Names(Location l)
    {
        // Lists names in pre-order: the location first, then each child's subtree in order.
        return new[] { l.name }.Concat(l is ContainerLocation ? ((ContainerLocation)l).children().SelectMany(Names) : new string[0]);
    }

    [Fact]
    public void ComponentsAreClonedExportedImportedAndMadeAlternatives()
    {
        Example.Build();
        Location clone = (Location)Example.aut.Clone();
        Assert.Equal("autA", clone.name);
        Assert.Contains(clone, Example.sys.children());

        string file = Path.GetTempFileName();
        Example.aut.exportToFile(file);
        Location imported = Location.createFromFile(file, Example.sys);
        File.Delete(file);
        Assert.Equal("autB", imported.name);
        Assert.Same(Example.sys, imported.Father);
        // the children are renamed as well, as Clone renames them: every name is used once
        Assert.Equal(new[] { "sys", "aut", "a", "b", "autA", "aA", "bA", "autB", "aB", "bB" }, Names(Example.sys).ToArray());

        // the alternative is the location under the mouse, found on the drawn canvas
        clone.X += 400;
        using (Bitmap bitmap = new Bitmap(1000, 800))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            Example.sys.draw(g);
            Example.sys.draw(g);
        }
        new AddAlternative(Example.aut);
        Actions.handleMouseEvent(Manager.MouseEvent.Up, Example.Mouse(clone.X + 8, clone.Y + 8));
        Assert.Same(clone, Example.aut.alternatives().Single());
        new RemoveAlternatives(false, Example.aut);
        Assert.False(Example.aut.hasAlternatives());
        // Undo brings back the same clone as aut's only alternative.
        Actions.undo();
        Assert.Same(clone, Example.aut.alternatives().Single());
    }

    [Fact]
    public void TheModelIsSavedAndLoaded()
    {
        Example.Build();
        string[] code = LM.ToCLP();
        string file = Path.GetTempFileName();
        LocationManager.save(file);
        LocationManager.clear();
        LocationManager.load(file);
        Assert.Equal("sys", LM.rootLocation.name);
        // Code generated before saving must equal code generated after clearing and loading, so
        // the save keeps everything that the code generation uses.
        Assert.Equal(code, LM.ToCLP());

        // an empty canvas is saved and opened as well
        LocationManager.clear();
        // Saving after clear writes an empty canvas, and loading that file leaves no root.
        LocationManager.save(file);
        LocationManager.load(file);
        File.Delete(file);
        Assert.False(LM.hasRootLocation());
    }
}
