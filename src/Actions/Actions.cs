using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Automaton.Extentions;
using HybridAutomaton.Automaton;
using System.Windows.Forms;

namespace HybridAutomaton.Actions
{
    /// <summary>
    /// primitive implementations of floating and mouse-related actions
    /// </summary>
    public abstract class ActionBase : IAction
    {

        private bool m_finished;
        private bool m_undone;
        private bool m_canceled;
        private bool m_nested;

        /// <summary>
        /// initializes the action base class
        /// </summary>
        /// <param name="nested">whether this action is top-level (i.e. is a floating action). Note that a floating action may contain further sub-actions as member variables</param>
        public ActionBase( bool nested )
        {
            m_canceled = false;
            m_undone = false;
            m_nested = nested;
            if (!nested)
            {
                // Every top-level action registers itself on the floating stack during
                // construction, before the derived constructor body runs, so an action that
                // finishes inside its own constructor is already on the stack when update() looks
                // for it.
                Manager.getInstance().newAction( this );
            }
        }

        #region IUndoableAction Members

        ///<summary>undoes the execution of this action</summary>
        public virtual void undo ()
        {
            // Undo is only legal on a finished, not canceled, not yet undone action; the Manager
            // never pushes canceled actions, so this check guards against direct or repeated
            // calls.
            if (!m_finished || m_canceled || m_undone)
            {
                throw new InvalidOperationException();
            }
            m_undone = true;
        }

        ///<summary>redoes this action after it has been undone</summary>
        public virtual void redo()
        {
            // Redo requires a prior undo, so undo and redo must strictly alternate on one action.
            if (!m_finished || m_canceled || ! m_undone)
            {
                throw new InvalidOperationException();
            }
            m_undone = false;
        }
        #endregion

        #region IFloatingAction Members

        ///<summary>finishes this action</summary>
        public virtual void finish ()
        {
            m_finished = true;
            if (!m_nested )
            {
                // Only top-level actions trigger the Manager; a nested action finishing must not
                // pop its owner from the floating stack, so its owner is responsible for calling
                // update through its own finish.
                Manager.getInstance().update();
            }
        }

        ///<summary>returns whether this action is finished</summary>
        public bool Finished
        {
            get
            {
                return m_finished;
            }
        }
        #endregion

        #region ICancelableAction Members

        ///<summary>returns whether this action has been canceled</summary>
        public bool Canceled
        {
            get
            {
                return m_canceled;
            }
        }

        ///<summary>cancels the execution of this action</summary>
        ///<remarks>Any effects of this action are undone and this action is discarded by the Manager</remarks>
        public virtual void cancel ()
        {
            m_canceled = true;
            // Cancel marks the action finished as well, so update() pops it from the floating
            // stack but does not push it onto the undo stack.
            finish();
        }
        #endregion

        /// <summary>
        /// gets the description string of this class which is defined by its DescriptionAttribute in the implmentation
        /// </summary>
        public string Description
        {
            get
            {
                // The lookup reads the attribute of the runtime type, so a subclass without its
                // own DescriptionAttribute inherits the one of its base class, because
                // GetCustomAttribute searches the inheritance chain by default.
                DescriptionAttribute descr = System.Attribute.GetCustomAttribute( this.GetType(), typeof(DescriptionAttribute) ) as DescriptionAttribute;
                if (descr == null)
                {
                    // Actions with no DescriptionAttribute show an empty string in the undo and
                    // redo menus.
                    return "" ;
                }
                return descr.Description ;
            }
        }

    }

    /// <summary>
    /// all actions specialized for editing locations
    /// </summary>
    public abstract class LocationAction : ActionBase
    {
        private Location m_location;

        /// <summary>
        /// initializes the action
        /// </summary>
        /// <param name="nested">whether this action is top-level (and thus floating) or not (then the action manager does not automatically update; but someone else has to do it when this action is discarded)</param>
        /// <param name="_location">the location which is to be edited by the action</param>
        protected LocationAction (bool nested, Location _location) 
            : base( nested )
        {
            if (_location == null)
            {
                // The location is required at construction; location() relies on it never being
                // null afterwards.
                throw new System.ArgumentNullException();
            }
            m_location = _location;
        }

        /// <summary>
        /// returns the location to be edited
        /// </summary>
        /// <returns>the location edited by this action</returns>
        public Location location ()
        {
            return m_location;
        }
    }


    /// <summary>
    /// Action which modifies a the properties of a location
    /// 
    /// <remarks>It is the base class of all location creating actions, because all location creation occurs through editing in a dialog window after their creation</remarks>
    /// 
    /// Note that the action has to be executed explicitly even if all changes have already been applied to the attributes of the action
    /// </summary>
    [Description( "editing location" )]
    public class EditLocation : LocationAction, ICancelableAction, IUndoableAction, IFloatingAction
    {

        /// <summary>
        /// stores the actions to edit the contraints associated with the location
        /// </summary>
        protected Dictionary<ConstraintRef, EditConstraint> m_editConstraintActions;

        /// <summary>
        /// the old name of the location
        /// </summary>
        protected string m_oldName;

        /// <summary>
        /// the new name of the location
        /// </summary>
        protected string m_newName;

        /// <summary>
        /// the action to handle the edition of the variables
        /// </summary>
        private EditVariableDeclaration m_varAction;

        /// <summary>
        /// Dictionary used to restore the Events after an undo
        /// </summary>
        protected Dictionary<Transition, string> m_oldEvents;

        /// <summary>
        /// Dictionary used to restore the Events after a redo
        /// </summary>
        protected Dictionary<Transition, string> m_newEvents;


        #region public interface

        /// <summary>
        /// Adds an action to change the constraint of this location
        /// </summary>
        /// <param name="_targetConstraintRef">a reference to the Constraint to be changed</param>
        /// <param name="_newConstraint">the new constraint to be assigned to the reference</param>
        public void editConstraint (ConstraintRef _targetConstraintRef, Constraint _newConstraint)
        {
            // The reference must be one of the location's own constraints or the guard of an
            // incident transition; comparison is by reference identity, not by value.
            if (location().init != _targetConstraintRef
                && location().flow != _targetConstraintRef
                && location().invariant != _targetConstraintRef
                && location().inTransitions.All(t => t.guard != _targetConstraintRef)
                && location().outTransitions.All(t => t.guard != _targetConstraintRef))
            {
                throw new System.ArgumentException("Constraint reference may not be changed, because it has no relation to the active location.");
            }
            // A second edit of the same reference replaces the first pending edit, so only the
            // last value is applied on execute.
            m_editConstraintActions[_targetConstraintRef] = new EditConstraint( _targetConstraintRef, _newConstraint );
        }


        /// <summary>
        /// Adds an action to change the name of this location
        /// </summary>
        /// <param name="_name">the new name of the location</param>
        public void editName (string _name)
        {
            m_newName = _name;
        }

        /// <summary>
        /// gets the action to edit the variables of the location, creating it on first access
        /// </summary>
        public EditVariableDeclaration VarAction
        {
            get
            {
                if (m_varAction == null)
                {
                    // The variable action is created lazily, so a location dialog that never
                    // touches variables leaves it null and execute, finish and cancel skip it.
                    m_varAction = new EditVariableDeclaration( location() );
                }
                return m_varAction;
            }
        }

        /// <summary>
        /// Changes the Events of the specified transition
        /// </summary>
        public void editEvent(Transition t, string newstring)
        {           
            // is t in the outTransitions or inTransitions of the location?:
            if (!location().outTransitions.Contains(t) && !location().inTransitions.Contains(t))
            {
                throw new System.ArgumentException("Transition has no relation to this location");
            }
            
            // when the edited event is identical with the eventstring at the beginning of the action: remove the edit-actions, return
            if (t.events == newstring)
            {
                // Editing back to the current value drops both entries, so executeChanges does not
                // write this transition at all.
                m_oldEvents.Remove(t);
                m_newEvents.Remove(t);
                return;
            }

            // save the old eventstring (if this is the first edit)
            if (!m_oldEvents.ContainsKey(t))
            {
                // Only the value before the first edit is kept, so repeated edits still undo to
                // the original events.
                m_oldEvents[t] = t.events;
            }

            // save the new event
            m_newEvents[t] = newstring;
        }


        #endregion


        #region constructor
        /// <summary>
        /// initializes the action - should not be called explicitly, should only be hidden from the user, because an action should not be uninitialized
        /// </summary>
        /// <param name="l">initializes the action to edit the given location</param>
        protected EditLocation( Location l )
            : base( false, l )
        {
            // Both event dictionaries must exist before the pre-fill below; executeChanges applies
            // m_newEvents only for keys present in m_oldEvents.
            m_oldEvents = new Dictionary<Transition, string>();
            m_newEvents = new Dictionary<Transition, string>();

            m_editConstraintActions = new Dictionary<ConstraintRef, EditConstraint>();

            // save the current events:
            location().outTransitions.ForEach(t => { m_newEvents[t] = t.events; });
            // Pre-filling m_newEvents with the current events of every incident transition makes
            // it non-empty whenever the location has transitions, and makes redo rewrite those
            // transitions with their values at construction time unless they were edited.
            location().inTransitions.ForEach(t => { m_newEvents[t] = t.events; });

            // Starting m_newName at the current name means that execute without editName leaves
            // the name unchanged.
            m_newName = l.name;
            m_varAction = null;

        }


        /// <summary>
        /// initializes the action with the currently active location - should only be used when the "Edit"-command of the current location is selected
        /// </summary>
        public EditLocation()
            : this( LocationManager.GetInstance().activeLocation )
        {
        }

        #endregion

        // implementation of floaitingAction interface
        #region IFloatingAction Implementation

        public override void finish ()
        {
            // The base finish runs first so that this action is marked finished before the nested
            // variable action finishes; the nested action never calls the Manager itself.
            base.finish ();
            // finish nested action
            if (m_varAction != null)
            {
                m_varAction.finish();
            }
        }

        /// <summary>
        /// executes the changes of the action and also executes all changes of the subactions
        /// </summary>
        /// <returns></returns>
        public virtual bool execute ()
        {           
            // The old name is captured at execute time rather than in the constructor, so undo
            // restores the name as it was just before the changes were applied.
            m_oldName = location().name;
            if (executeChanges())
            {
                finish();
                return true;
            }
            // When nothing changed the action is canceled, so it leaves the floating stack without
            // appearing in the undo history.
            cancel();
            return false;
        }

        /// <summary>
        /// executes the changes of the action stored in the member variables (as variable declaration/edition or constraint edition actions), but not of the subactions
        /// </summary>
        /// <returns></returns>
        protected bool executeChanges()
        {
            bool changed = false;

            changed = location().name != m_newName;
            location().name = m_newName;

            // save the new event; the events changed where editEvent kept an old value
            changed = m_oldEvents.Count > 0 | changed;
            foreach (Transition t in m_oldEvents.Keys)
            {
                t.events = m_newEvents[t];
            }

            // The bitwise | is used instead of || so that every constraint action and the variable
            // action execute even after an earlier one reported a change.
            m_editConstraintActions.Values.ForEach(action => changed = action.execute() | changed);
            if (m_varAction != null)
            {
                changed = m_varAction.execute() | changed;
            }
            return changed;
        }

        ///<summary>Cancels all actions associated with this action</summary>
        public override void cancel ()
        {
            base.cancel ();
            // Nested constraint actions were created with nested = true, so canceling them here
            // does not touch the floating stack.
            m_editConstraintActions.Values.ForEach((ICancelableAction action) => { action.cancel(); });
            if (m_varAction != null)
            { 
                m_varAction.cancel();
            }
        }

        #endregion

        #region IUndoableAction Implementation

        ///<summary>restores all attributes before editing</summary>
        public override void undo()
        {
            base.undo();
            location().name = m_oldName;

            foreach (Transition t in m_oldEvents.Keys)
            {
                t.events = m_oldEvents[t];
            }

            // Constraint and variable actions that were canceled inside execute because nothing
            // changed, or a variable action that was never created, have nothing to undo.
            m_editConstraintActions.Values.FindAll(action => !action.Canceled).ForEach((IUndoableAction action) => { action.undo(); });
            if (m_varAction != null && !m_varAction.Canceled)
            {
                m_varAction.undo();
            }
        }

        ///<summary>restores all attributes after editing</summary>
        public override void redo()
        {
            base.redo();
            location().name = m_newName;

            foreach (Transition t in m_newEvents.Keys)
            {
                t.events = m_newEvents[t];
            }

            m_editConstraintActions.Values.FindAll(action => !action.Canceled).ForEach((IUndoableAction action) => { action.redo(); });
            if (m_varAction != null && !m_varAction.Canceled)
            {
                m_varAction.redo();
            }
        }
        #endregion
    }


    /// <summary>
    /// A base class for creating locations. It provides a default "execute" operation and actions which undo and cancel the actions
    /// 
    /// Note that these locations are not in the right position as edited by a mouse, but are created at position (0,0)
    /// </summary>
    [Description( "adding location" )]
    public abstract class CreateLocation : EditLocation, IUndoableAction, ICancelableAction, IFloatingAction
    {

        /// <summary>
        /// initializes the action, should not be called explicitly
        /// </summary>
        /// <param name="l">the location to be edited by this action (which is to be created)</param>
        public CreateLocation( Location l )
            : base( l )
        {
        }


        /// <summary>
        /// sets the position in such a way that the method is called as a result of a mouse click at the given point
        /// </summary>
        /// <param name="center">the position at which the created location is to be drawn</param>
        public void setCenter (Point center)
        {
            // The location is centered on the click; for example, a click at (100, 80) on a 40 by
            // 20 location places its corner at (80, 70).
            location().X = center.X - location().Width / 2;
            location().Y = center.Y - location().Height / 2;
        }

        #region IUndoableAction Implementation

        ///<summary>undoes the creation of the location</summary>
        ///<remarks>notes that the creation is just an editing step performed after the creation (the creation itself cannot be undone within the dialog window)</remarks>
        public override void undo()
        {
            base.undo();
            // The location is removed both from the manager and from its father, because a
            // location without a father is registered as the root.
            LocationManager.GetInstance().removeLocation( location() );
            if (location().Father != null)
            {
                location().Father.removeChild( location() );
            }
        }
        #endregion

        #region IFloatingAction Implementation

        ///<summary>redoes the creation of the location</summary>
        ///<remarks>notes that the creation is just an editing step performed after the creation (the creation itself cannot be undone within the dialog window)</remarks>
        public override void redo()
        {
            base.redo();
            if (location().Father != null)
            {
                location().Father.addChild(location());
            }
            else
            {
                // A location without a father becomes the root again on redo; the cast yields null
                // if the location is not a ContainerLocation.
                LocationManager.GetInstance().rootLocation = location() as ContainerLocation;
            }
        }

        ///<summary>Cancels the creation of this location</summary>
        public override void cancel()
        {
            // The base cancel also cancels nested constraint and variable actions before the
            // half-created location is detached from its father.
            base.cancel();
            if (location().Father != null)
            {
                location().Father.removeChild(location());
            }
            else
            {
                // the root has no father: as in undo, it leaves the LocationManager
                LocationManager.GetInstance().removeLocation(location());
            }
        }

        /// <summary>
        /// executes the edition of this action, i.e. the changes to all other member variables without undoing the creation of the location
        /// </summary>
        /// <returns>always true</returns>
        public override bool execute ()
        {
            // Unlike EditLocation.execute, creation is always recorded, even when the dialog
            // changed nothing, because the location itself already exists.
            executeChanges();
            finish();
            return true;
        }
        #endregion
    }

    /// <summary>
    /// An action to create a new simple location
    /// </summary>
    public class CreateSimpleLocation : CreateLocation
    {
        /// <summary>
        /// initializes the action with an empty string as name and the given father of the container location
        /// </summary>
        /// <param name="father">the father of the newly created location</param>
        public CreateSimpleLocation( ContainerLocation father )
            : base( new SimpleLocation( "", father ) )
        {
        }
    }

    /// <summary>
    /// an action to edit a constraint
    /// </summary>
    ///<remarks>it should only be executed from an EditLocation action that has checked that the location is a location incident to the constraint</remarks>
    [Description( "edition constraint" )]
    public class EditConstraint : ActionBase, ICancelableAction, IUndoableAction, IFloatingAction
    {
        private ConstraintRef m_targetConstraintRef;
        private Constraint m_oldConstraint;
        private Constraint m_newConstraint;

        /// <summary>
        /// initializes the action
        /// </summary>
        /// <param name="_targetConstraintRef">a reference to the constraint to be edited by this action</param>
        /// <param name="_newConstraint">a value to assigned to the constraint referenced by the reference</param>
        public EditConstraint( ConstraintRef _targetConstraintRef, Constraint _newConstraint )
            : base( true )
        {
            m_targetConstraintRef = _targetConstraintRef;
            m_newConstraint = _newConstraint;
        }

        #region IUndoableAction Implementation

        ///<summary>restores the old constraint parsed from</summary>
        public override void undo()
        {
            base.undo();
            m_targetConstraintRef.constraint = m_oldConstraint;
        }

        ///<summary>restores the constraint as defined by the parameters in the constructor</summary>
        public override void redo()
        {
            base.redo();
            m_targetConstraintRef.constraint = m_newConstraint;
        }
        #endregion
        #region IFloatingAction Implementation

        /// <summary>
        /// assigns the saved value to the referenced constraint parsed in the constructor
        /// </summary>
        /// <returns>true if a change to the constraint has been performed, false if the new constraint is "equal" to the old one and nothing is saved</returns>
        public bool execute ()
        {
            // The old constraint is compared with Equals, so a value-equal constraint counts as no
            // change and the action is canceled.
            bool changed = ! m_targetConstraintRef.constraint.Equals( m_newConstraint );
            if (changed)
            {
                // The old constraint is saved only when a change happens, so undo is meaningful
                // only after a successful execute.
                m_oldConstraint = m_targetConstraintRef.constraint;
                m_targetConstraintRef.constraint = m_newConstraint;
                finish();
            }
            else
            {
                cancel();
            }
            return changed;
        }
        #endregion
    }

    /// <summary>
    /// an undoable action which defines a new initial location for a composed location
    /// </summary>
    [Description( "changing initial location" )]
    public class MakeLocationInitial : LocationAction, IUndoableAction, ICancelableAction
    {
        private Location m_oldInitialLocation;

        /// <summary>
        /// creates the action which assigns that location's father a "new" initial location
        /// </summary>
        /// <param name="loc">a location whose father is currently not initial</param>
        public MakeLocationInitial( Location loc )
            : base( false, loc )
        {
            // This check runs after the base constructor, which already throws
            // ArgumentNullException for a null location and has already pushed the action onto the
            // floating stack.
            if (loc == null)
            {
                throw new ArgumentNullException();
            }
            if (! (loc.Father is ComposedLocation))
            {
                // canceled first, so that the action leaves the floating stack
                cancel();
                throw new ArgumentException("Location is not a child of a composed location");
            }
            // The type check above guarantees the cast succeeds, so father is never null here.
            ComposedLocation father = location().Father as ComposedLocation;
            if (father.initial == location())
            {
                // Making the current initial location initial again is canceled, so no undo entry
                // is created.
                cancel();
                return;
            }
            m_oldInitialLocation = father.initial;
            // The change is applied inside the constructor, and finish then lets the Manager move
            // it to the undo stack at once.
            father.initial = location();
            finish();
        }

        #region IUndoableAction Implementation

        ///<summary>restores the old inital location</summary>
        public override void undo()
        {
            base.undo();
            ComposedLocation father = location().Father as ComposedLocation;
            father.initial = m_oldInitialLocation;
        }

        ///<summary>re-assigns the location assigned in the constructor the initial location</summary>
        public override void redo()
        {
            base.redo();
            (location().Father as ComposedLocation).initial = location();
        }
        #endregion
    }

    /// <summary>
    /// an undoable floating action which removes all alternatives of a location
    /// 
    /// </summary>
    [Description( "removing alternatives" )]
    public class RemoveAlternatives : LocationAction, IUndoableAction
    {
        private List<Location> m_alternatives;

        /// <summary>
        /// removes all alternatives from the alternatives-list of location - this action can also serve to be nested in other classes
        /// </summary>
        /// <param name="_nested">if this action should be nested</param>
        /// <param name="_loc">the location whose alternatives are to be removed</param>
        public RemoveAlternatives( bool _nested, Location _loc )
            : base( _nested, _loc )
        {
            m_alternatives = new List<Location>();
            // The alternatives are copied before removal so undo can add them back after
            // removeAlternatives clears the location's list.
            location().alternatives().ForEach( a => { m_alternatives.Add( a ); } );
            location().removeAlternatives();
            finish();
        }

        #region IUndoableAction Implementation
        public override void undo ()
        {
            base.undo();
            // The alternatives are re-added in their original order.
            m_alternatives.ForEach(a => { location().addAlternative(a); } );
        }

        public override void redo ()
        {
            base.redo ();
            location().removeAlternatives();
        }
        #endregion

    }
    /// <summary>
    /// creates a concurrent location in the given father
    /// </summary>
    public class CreateConcurrentLocation : CreateLocation
    {
        /// <summary>
        /// initializes the action, the father may not be a concurrent location
        /// </summary>
        /// <param name="father"></param>
        public CreateConcurrentLocation( ContainerLocation father )
            : base( new ConcurrentLocation( "", father ) )
        {
            // The check runs after the base constructor, so the new location already exists and
            // the action is already on the floating stack: canceling removes both before the
            // exception is thrown.
            if (father is ConcurrentLocation)
            {
                cancel();
                throw new System.ArgumentException( "Concurrent Locations may not contain another concurrent location directly" );
            }
        }
        
    }

    /// <summary>
    /// a singleton class managing the undo/redo stacks
    /// </summary>
    public class Manager
    {

        #region singleton implementation
        /// <summary>
        /// The instance is created lazily and without locking, so the Manager assumes it is used
        /// from the UI thread only.
        /// </summary>
        private static Manager m_instance ;
        #endregion

        /// <summary>
        /// the mouse event types passed to handleMouseEvent, as the mouse actions read them
        /// </summary>
        public static class MouseEvent
        {
            public const int Down = 1;
            public const int Up = 2;
            public const int Move = 3;
        }

        #region private variables

        // the undo stack
        private Stack<IUndoableAction> m_undoStack;

        // the redo stack
        private Stack<IUndoableAction> m_redoStack;

        // the floating stack
        private Stack<IAction> m_floatingStack;

        #endregion

        #region public undo/redo methods

        /// <summary>
        /// queries if another action may be undone
        /// </summary>
        /// <returns>true if undo may be called</returns>
        public bool canUndo ()
        {
            return m_undoStack.Count > 0;
        }

        /// <summary>
        /// queries if another action may be redone
        /// </summary>
        /// <returns>true if redo may be called</returns>
        public bool canRedo ()
        {
            return m_redoStack.Count > 0;
           
        }

        /// <summary>
        /// gets the description of the next action in the redo stack
        /// </summary>
        /// <returns>the description of the next action that may be redone, or an empty string if canRedo() == false</returns>
        public string redoString ()
        {
            if (!canRedo())
            {
                return "";
            }
            return m_redoStack.Peek().Description ;
        }

        /// <summary>
        /// gets the description of the next action in the undo stack
        /// </summary>
        /// <returns>the description of the next action that may be undone, or an empty string if canUndo() == false</returns>
        public string undoString ()
        {
            if (!canUndo())
            {
                return "" ;
            }
            // The description comes from the action's runtime type through DescriptionAttribute.
            return m_undoStack.Peek().Description ;
        }

        /// <summary>
        /// undoes an undoable action and pushes it on the redo stack  
        /// </summary>
        /// <exception cref="System.InvalidOperationException">if Manager.canUndo() == false</exception>
        public void undo ()
        {
            if (!canUndo())
            {
                throw new InvalidOperationException( "No Action can be undone" );
            }
            // The action is popped before undo runs, so an exception in undo leaves it on neither
            // stack.
            IUndoableAction action = m_undoStack.Pop();
            action.undo();
            m_redoStack.Push( action );
        }

        /// <summary>
        /// redoes an undone action and pushes it onto the undo-stack
        /// </summary>
        /// <exception cref="System.InvalidOperationException">if Manager.canRedo() == false</exception>
        public void redo ()
        {
            if (!canRedo())
            {
                throw new InvalidOperationException( "No Action can be redone" );
            }
            IUndoableAction action = m_redoStack.Pop();
            action.redo() ;
            m_undoStack.Push( action );
        }
        #endregion

        #region public mouse-event related methods which should only be called by the gui implementation 

        /// <summary>
        /// queries if there is a floating action on the floatingStack which has not been discarded or set to finished
        /// </summary>
        /// <returns>true if there is an action on the stack, false otherwise</returns>
        public bool hasFloatingAction ()
        {
            return m_floatingStack.Count > 0;
        }

        /// <summary>
        /// accesses the first non-finished floating action
        /// </summary>
        /// <returns>the last item in the floating stack that has not been finished or null if no such action exists in the stack</returns>
        /// <remarks>for internal use only</remarks>
        internal IAction getFloatingAction ()
        {
            if (!hasFloatingAction())
            {
                return null;
            }
            // The top of the stack is returned whether or not it is finished; update() is expected
            // to have removed finished tops already.
            return m_floatingStack.Peek();
        }

        /// <summary>
        /// forwards the mouse event to the topmost non-finished Action it it is a MouseAction, otherwise the parameters are ignored
        /// </summary>
        /// <param name="type">the type of the event</param>
        /// <param name="e">the mouse event that has occurred</param>
        /// <returns>true if the event type could be handled, false otherwise</returns>
        /// <remarks>gui implementation should not explicitly call this method -> use the gui interface implementations instead</remarks>
        public bool handleMouseEvent ( int type, MouseEventArgs e )
        {
            IAction action = getFloatingAction();
            // Only the topmost action receives input; a non-mouse action on top makes every mouse
            // event unhandled until it finishes.
            if (action is IMouseAction)
            {
                (action as IMouseAction).handleMouseEvent( type, e );
                return true;
            }
            return false;
        }

        /// <summary>
        /// checks the stack for finished actions and if there are tops ones, removes them from the stack 
        /// </summary>
        /// <remarks>for internal use only</remarks>
        internal void update ()
        {
            // remove all finished actions from top of stack and push them to undo-stack if they have not been canceled
            while (m_floatingStack.Count > 0 && m_floatingStack.Peek().Finished)
            {
                // Popping stops at the first unfinished action, so a finished action beneath an
                // unfinished one stays until the top one finishes too.
                IAction action = m_floatingStack.Pop();
                // Any non-canceled finished action clears the redo stack, including actions that
                // are not undoable, such as anchor changes, so their effects cannot be redone
                // over.
                if (! (action is ICancelableAction)  || !(action as ICancelableAction).Canceled)
                {
                    // only if the undo-stack is not changed then we can push the action to the undo-stack ans thus clear the redo-stack
                    m_redoStack.Clear();
                }
                if (action is IUndoableAction)
                {
                    // Canceled actions are dropped entirely; non-canceled undoable actions become
                    // the new top of the undo history.
                    if (! (action is ICancelableAction) || ! (action as ICancelableAction).Canceled)
                    {
                        m_undoStack.Push( action as IUndoableAction );
                    }
                }
            }
        }

        /// <summary>
        /// places the action on a stack to hand the control of the mouse to this action until it is set to finished
        /// </summary>
        /// <param name="action">the Action that got control over the mouse</param>
        /// <exception cref="System.ArgumentNullException">if action == null</exception>
        /// <remarks>for internal use only</remarks>
        internal void newAction ( IAction action )
        {
            if (action == null)
            {
                throw new ArgumentNullException();
            }
            // Actions are pushed in construction order, so the most recently created top-level
            // action receives mouse input first.
            m_floatingStack.Push( action );
        }

        #endregion 



        #region private constructor and singleton stuff
        /// <summary>
        /// initializes the Manager, for internal use only
        /// </summary>
        private Manager ()
        {
            // The capacity of 50 is only an initial size; the stacks grow without limit.
            m_floatingStack = new Stack<IAction>( 50 );
            m_undoStack = new Stack<IUndoableAction>( 50 );
            m_redoStack = new Stack<IUndoableAction>( 50 );
        }

        /// <summary>
        /// clears all stacks without any special operation
        /// </summary>
        public void clear ()
        {
            // Clearing discards the history without undoing or canceling anything, so the model
            // keeps its current state.
            m_floatingStack.Clear();
            m_undoStack.Clear();
            m_redoStack.Clear();
        }

        ///<summary>gets the single instance of the Manager</summary>
        public static Manager getInstance ()
        {
            if (m_instance == null)
            {
                m_instance = new Manager() ;
            }
            return m_instance ;
        }
        #endregion
    }

    /// <summary>
    /// An action to remove a control point from a transition
    /// </summary>
    public class RemoveAnchor : ActionBase
    {
        /// <summary>
        /// initializes the action, note that this action does not avoid removing an anchor point which is incident to a transition - this has to be checked by the caller
        /// </summary>
        /// <param name="anchor">the point to be removed</param>
        public RemoveAnchor (AnchorPoint anchor)
            : base( false )
        {
            if (anchor == null)
            {
                throw new ArgumentNullException();
            }
            // The anchor is deleted at once and the action finishes in its constructor; it is not
            // undoable, so it never enters the undo history.
            anchor.delete();
            finish();
        }
    }

    /// <summary>
    /// a floating action which deletes the locations referenced by the member variable l
    /// 
    /// </summary>
    ///<remarks>See removeTransition for an explanation of the direct deletion of the transitions in the constructor</remarks>
    [Description( "removing location" )]
    public class RemoveLocation : LocationAction, IUndoableAction
    {
        /// <summary>
        /// for implementing the undo and undo-redo method, we have to remember all triggered undoActions
        /// </summary>
        private List<RemoveTransition> m_removeTransitionActions;

        /// <summary>
        /// the action to remove the alternatives of the location to handle them in the undo stack
        /// </summary>
        private RemoveAlternatives m_alternativesAction;

        private bool m_wasInitial;

        /// <summary>
        /// initializes the action, i.e. saves and removes the alternatives and deletes all connected transitions
        /// </summary>
        /// <param name="l">the location to be removed</param>
        public RemoveLocation( Location l )
            : base( false, l )
        {
            // remove all outTransitions and inTransitions (we have to remove them immediately because the hasChildren method in Locationmanager does not consider outTransitions ...)
            m_removeTransitionActions = new List<RemoveTransition>();
            // The transition lists are copied because RemoveTransition removes each transition
            // from the same lists during the loop.
            foreach (Transition t in new List<Transition>( l.outTransitions ))
            {
                // The transitions are removed nested, so only this location action is recorded on
                // the undo stack.
                m_removeTransitionActions.Add( new RemoveTransition( t, true ) );
            }
            foreach (Transition t in new List<Transition>( l.inTransitions ))
            {
                // A self-loop is already gone from the in-transitions after the out-transition
                // loop, so it is removed only once.
                m_removeTransitionActions.Add( new RemoveTransition( t, true ) );
            }
            

            // remove the location from their parent:
            if ( l.Father != null )
            {
                // Transitions are removed before the location leaves its parent, because removal
                // of the location may depend on it having no connections.
                m_wasInitial = l.Father is ComposedLocation && (l.Father as ComposedLocation).initial == l;
                l.Father.removeChild( l );
            }
            else
            {
                LocationManager.GetInstance().removeLocation( l );
            }

            // remove the alternatives
            m_alternativesAction = new RemoveAlternatives(true, location());

            finish();
        }
        #region IUndoableAction - I decided to include alternative removal in the undo/redo stack
        ///<summary>restores the selected location</summary>
        ///<remarks>all connections are removed except the transitions to this location, if they had be existent before and they are not removed if they were not existent before</remarks>
        public override void undo()
        {
            base.undo();
            if (location().Father != null)
            {
                location().Father.addChild(location());
                if (m_wasInitial)
                    (location().Father as ComposedLocation).initial = location();
            }
            else
            {
                // A removed location without a father was the root, so undo restores it as root;
                // the cast yields null for a non-container location.
                LocationManager.GetInstance().rootLocation = location() as ContainerLocation;
            }
            foreach (RemoveTransition removeAct in m_removeTransitionActions)
            {
                // The transition actions are undone after the location is re-added, so transitions
                // reconnect to a location that is already in the model.
                removeAct.undo();
            }
            m_alternativesAction.undo();
        }

        ///<summary>removes the selected location again without removing the out-transitions if they had not been removed</summary>
        ///<remarks>this method assumes that the constructor has been called at once and that noone else does any changes to the references</remarks>
        public override void redo()
        {
            base.redo();
            // Redo builds new transition actions from the current connections, because transitions
            // may have changed since the last undo.
            m_removeTransitionActions = new List<RemoveTransition>();
            foreach (Transition t in new List<Transition>(location().outTransitions))
            {
                m_removeTransitionActions.Add(new RemoveTransition(t, true));
            }
            foreach (Transition t in new List<Transition>(location().inTransitions))
            {
                m_removeTransitionActions.Add(new RemoveTransition(t, true));
            }

            if (location().Father != null)
            {
                // remove the location from their parent:
                location().Father.removeChild(location());
            }
            else
            {
                LocationManager.GetInstance().removeLocation(location());
            }
            // Redo on the nested alternatives action requires that it was undone before, which the
            // undo above ensures.
            m_alternativesAction.redo();
            // Calling finish again is harmless for the stacks, because the action is no longer on
            // the floating stack when redo runs.
            finish();
        }
        #endregion
    }

    /// <summary>
    /// an action to create a composed location and set the father of the location to the argument
    /// </summary>
    public class CreateComposedLocation : CreateLocation
    {
        /// <summary>
        /// initializes the action
        /// </summary>
        /// <param name="father">the father of the location to be created</param>
        public CreateComposedLocation( ContainerLocation father )
            : base( new ComposedLocation( "", father ) )
        {
        }
    }


    /// <summary>
    /// An action to add a previously selected alternative to a location which has already been selected
    ///
    /// First, specify the alternative with handleMouseEvent(int,MouseEventargs)
    /// </summary>
    [Description( "adding alternative" )]
    public class AddAlternative : LocationAction, IMouseAction, IUndoableAction, ICancelableAction
    {
        
        private Location m_alternative;
        /// <summary>
        /// initializes the action, the alternative has to be specified using the method handleMouseEvent(int,MouseEventArgs)
        /// </summary>
        /// <param name="_loc">the location in which the alternative is to be set</param>
        public AddAlternative( Location _loc )
            : base( false, _loc )
        {
        }

        #region IUndoableAction Implementation

        ///<summary>removes the alternative from the location</summary>
        public override void undo()
        {
            base.undo();
            location().removeAlternative( m_alternative );
        }

        ///<summary>adds the specified location to the alternatives of the location specified in the constructor</summary>
        public override void redo()
        {
            base.redo();
            location().addAlternative( m_alternative );
        }
        #endregion
        #region IMouseAction Implementation

        /// <summary>
        /// handles mouse releases - if a mouse is released within a location, this is added to the alternatives of the location. Otherwise no actions are performed
        /// </summary>
        /// <param name="type">the type of the mouse-event, only MouseButtonUp is handled</param>
        /// <param name="e">the event object of the mouse-Event</param>
        public void handleMouseEvent( int type, MouseEventArgs e )
        {
            switch (type)
            {
                // All other types are ignored and the action stays floating.
                case Manager.MouseEvent.Up:
                    m_alternative = LocationManager.GetInstance().entityAt( e.Location ) as Location;
                    // An empty target or a rejected alternative cancels the action, so nothing
                    // enters the undo history.
                    if (m_alternative == null || ! location().addAlternative( m_alternative ))
                    {
                        cancel(); // not or wrong location found on mouse location
                    }
                    else
                    {
                        finish();
                    }
                    break;
            }
            return;
        }
        #endregion
    }

    /// <summary>
    /// an action to edit the variables of a location
    /// </summary>
    [Description( "editing variable declaration" )]
    public class EditVariableDeclaration : ActionBase, IUndoableAction, ICancelableAction, IFloatingAction
    {
        private Location m_location;
        private List<string> m_oldVariables;
        private List<string> m_newVariables;

        /// <summary>
        /// gets the own variables of the location
        /// </summary>
        /// <returns></returns>
        public List<string> ownVariables()
        {
            // Variables found in inheritedVariables are excluded, so a variable that is both
            // declared and inherited counts as inherited.
            return m_location.allVariables().FindAll(v => !m_location.inheritedVariables().Contains(v));
        }

        /// <summary>
        /// gets the inherited variables of the location
        /// </summary>
        /// <returns></returns>
        public List<string> inheritedVariables()
        {
            return new List<string>(m_location.inheritedVariables());
        }

        /// <summary>
        /// removes the variable
        /// returns true when this variable was present in the variable list
        /// returns false when this variable was not in the variable list
        /// </summary>
        public bool remove(string variable)
        {
            // Changes affect only the pending list until execute assigns it to the location.
            return m_newVariables.Remove(variable);
        }

        /// <summary>
        /// returns if the variable may be removed from the variable list
        /// </summary>
        /// <returns></returns>
        public bool mayRemove(string variable)
        {
            return m_newVariables.Contains(variable);
        }

        /// <summary>
        /// adds the variable to the new variables
        /// returns true when the variable is added to the variable list
        /// returns false when the variable is already in the variable list
        /// </summary>
        public bool add(string variable)
        {
            if (!m_newVariables.Contains(variable))
            {
                m_newVariables.Add(variable);
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// initializes the action, the variable list is initalized with the list assigned to the attribute "variables" in the location 
        /// </summary>
        public EditVariableDeclaration( Location _location )
            : base( true )
        {
            m_location = _location;
            // Two separate copies are made, so editing the pending list never changes the saved
            // old list.
            m_oldVariables = new List<string>( m_location.ownVariables );
            m_newVariables = new List<string>( m_location.ownVariables );
        }

        #region public interface
        /// <summary>
        /// restores the old variable list
        /// </summary>
        public override void undo()
        {
            base.undo();
            // The saved list object itself is assigned, so later edits to the location's list also
            // change this action's stored state.
            m_location.ownVariables = m_oldVariables;
        }

        /// <summary>
        /// restores the new variable list
        /// </summary>
        public override void redo()
        {
            base.redo();
            m_location.ownVariables = m_newVariables;
        }

        public string description ()
        {
            return "changing Variables";
        }

        /// <summary>
        /// changes the variables to the values of the member variable
        /// </summary>
        /// <returns></returns>
        public bool execute ()
        {
            // The lists are compared element by element, so a list left as it was is no change.
            if (m_oldVariables.SequenceEqual(m_newVariables))
            {
                cancel();
                return false;
            }
            else
            {
                m_location.ownVariables = m_newVariables;
                finish();
                return true;
            }
        }
        #endregion
    }
    
    /// <summary>
    /// an action that moves an entity one the canvas
    /// </summary>
    [Description( "moving location" )]
    public class DragEntity : ActionBase, IMouseAction, ICancelableAction, IUndoableAction
    {
        private Point m_oldPosition;
        private Point m_newPosition;
        private Point m_offset;

        private Entity m_entity;

        /// <summary>
        /// initializes the action to be executed with the given entity and the given offset in relation to the mouse down position
        /// </summary>
        /// <param name="_entity">the entity to be moved</param>
        /// <param name="_offset">the offset of the entity to the location when the mouse button was pressed</param>
        public DragEntity (Entity _entity, Point _offset)
            : base(false)
        {
            m_offset = _offset;
            m_entity = _entity;
            // The starting corner is saved so that a drag without movement can be recognized and
            // canceled on mouse up.
            m_oldPosition = m_entity.Rect.Location;
           
        }

        #region IMouseAction Implementation

        /// <summary>
        /// moves the entity according to the movements of the mouse and cancels the action if no movement has occured
        /// </summary>
        /// <param name="type">the type of the mouse-event. Only Move and Up events are taken into account</param>
        /// <param name="e">the event</param>
        /// <remarks>take into account that events are repeated until this method is called to ensure that no movements are observed</remarks>
        public void handleMouseEvent( int type, MouseEventArgs e )
        {
            switch (type)
            {
                // The final position is read from the entity, not from the event, so it matches
                // what the last move event applied.
                case Manager.MouseEvent.Up:
                    m_newPosition = m_entity.Rect.Location;
                    if (m_oldPosition == m_newPosition)
                    {
                        cancel();
                    }
                    else
                    {
                        // deselect if move has ocurred
                        LocationManager.GetInstance().selectedLocation = null;
                        finish();
                    }
                    break;
                // The offset keeps the grab point under the cursor, for example mouse at (120, 90)
                // with offset (20, 10) puts the corner at (100, 80).
                case Manager.MouseEvent.Move:
                    m_entity.X = e.X - m_offset.X;
                    m_entity.Y = e.Y - m_offset.Y;
                    break;
            }
            return;
        }
        #endregion

        #region IUndoableAction Implementation

        ///<summary>resets the position of the entity to its value before the movement</summary>
        public override void undo ()
        {
            base.undo();
            m_entity.X = m_oldPosition.X;
            m_entity.Y = m_oldPosition.Y;
        }

        ///<summary>repeats the movement on the entity</summary>
        public override void redo()
        {
            base.redo();
            m_entity.X = m_newPosition.X;
            m_entity.Y = m_newPosition.Y;
        }
        #endregion
    }

    /// <summary>
    /// a floating action to remove a transition
    /// </summary>
    [Description( "removing transition" )]
    public class RemoveTransition : ActionBase, IUndoableAction
    {
        private Transition undoTransition;
        /// <summary>
        /// initializes the action with the transition to be removed
        /// </summary>
        /// <param name="nested">if this action should be nested in other actions - in this case all changes are performed immediately and only the appropriate actions of the floating stack and required discarding stack operations are performed at the end.</param>
        /// <param name="t">the transition to be removed from the locations</param>
        public RemoveTransition (Transition t, bool nested)
            : base( nested )
        {
            undoTransition = t;

            // remove t from its associated locations
            // this is performed immediately, not in an execute method that is called after editing the variableslist to omit conflicts with the parsing of the object-reference in the location manager
            t.start.removeTransition( t );
            // Removal happens in the constructor, so a nested remove is complete before the owning
            // action registers its own changes.
            t.end.removeTransition( t );
            finish();

        }

        #region IUndoableAction Implementation

        ///<summary>restores the transition in the source and target location</summary>
        public override void undo()
        {
            base.undo();
           // Undo re-adds the same transition object to both ends, so references to it held
           // elsewhere stay valid.
           undoTransition.start.addOutgoingTransition( undoTransition );
           undoTransition.end.addIncomingTransition( undoTransition );
        }

        ///<summary>removes the transition again from the source and target</summary>
        public override void redo()
        {
            base.redo();
            undoTransition.start.removeTransition( undoTransition );
            undoTransition.end.removeTransition( undoTransition );
        }  
        #endregion
    }

    /// <summary>
    /// an action to add an AnchorPoint to a transition
    /// </summary>
    /// <remarks>this action is not undoable, but can be undone in the editor by using a remove action</remarks>
    public class AddAnchor : ActionBase
    {

        /// <summary>
        /// initializes the action, note that this action does not avoid assigning anchorpoints on the transitions start or end - this has to be checked by the caller
        /// </summary>
        /// <param name="transition">the transition to which an anchor point should be assigned</param>
        /// <param name="point">the location of the anchorpoint</param>
        public AddAnchor( Transition transition, Point point )
            : base( false )
        {
            // The anchor is attached to the transition inside its constructor.
            new AnchorPoint( transition, point );
            finish();
        }
    }

    /// <summary>
    /// a floating mouse action to add a transition from the location specified by the constructor to the one selected in handleMouseEvent
    /// </summary>
    [Description( "adding transition" )]
    public class CreateTransition : ActionBase, IMouseAction, IUndoableAction, ICancelableAction
    {
        private Location m_start;

        private Transition m_transition;

        /// <summary>
        /// initializes the action with the start location of the transition
        /// </summary>
        /// <param name="_start"></param>
        public CreateTransition ( Location _start )
            : base( false )
        {
            m_start = _start;
        }


        #region IMouseAction Implementation

        /// <summary>
        /// Handles a mouse up event over a location (it belongs to the same composed location) by creating the transition
        /// </summary>
        /// <param name="type">the type of the mouse event occurring</param>
        /// <param name="e">the EventArgs-object for the mouse event</param>
        /// <remarks>checks if the target is within the same container location by checking the father pointers of both candidate transition targets, such that the transition may only be created when the father pointers are the same</remarks>
        public void handleMouseEvent( int type, MouseEventArgs e )
        {
            switch (type)
            {
                case Manager.MouseEvent.Up:
                    // The target is the location under the cursor as tracked by the location
                    // manager, not a hit test on the event position.
                    Location target = LocationManager.GetInstance().activeLocation;
                    // Only siblings with the same father can be connected, so a transition never
                    // crosses a container boundary.
                    if (target != null && target.Father == m_start.Father)
                    {
                        m_transition = new Transition( m_start, target );
                        finish();
                    }
                    else
                    {
                        // eine Transition von Root- direkt in die AktLocation ist nicht sinnvoll
                        cancel();
                    }
                    break;
            }
            return ;
        }
        #endregion

        #region IUndoableAction Implementation

        /// <summary>
        /// removes the created transition again
        /// </summary>
        public override void undo()
        {
            base.undo();
            m_transition.delete();
        }

        /// <summary>
        /// recreates the transition
        /// </summary>
        public override void redo()
        {
            base.redo();
            // Redo re-adds the same transition object, so later actions that hold it still refer to it.
            m_transition.start.addOutgoingTransition( m_transition );
            m_transition.end.addIncomingTransition( m_transition );
        }
        #endregion
    }
}
