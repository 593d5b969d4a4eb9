using System;
using HybridAutomaton.Automaton;
using System.Windows.Forms;

namespace HybridAutomaton.Actions
{
    /// <summary>
    /// Contains all interfaces that correspond to object-actions
    /// 
    /// Actions can only be used when they have been prepared using the appropriate constructor (@see constructors) and have been manipulated with the methods defined in this interface. Moreover, many actions need to be executed before the changes are transferred to the HybridAutomaton.
    /// </summary>
    #region IAction Interface specifications
    /// <summary>
    /// A interface for all primitive actions defining a common finishing method "finish()" used by the action manager to access actions as IAction-objects
    /// </summary>
    interface IAction
    {
        /// <summary>
        /// Indicates if the changes defined by this action are transferred to the model. If this is false, more changes have to be performed on the action by the user if it is in the floating stack of the action manager (Manager.getActionManager().hasFloatingAction() == true
        /// </summary>
        bool Finished { get; }

        /// <summary>
        /// Performs remaining changes before the action is set to "finished". This method should be called explicitly only if the Manager is not used (in all other cases use its execute method)
        /// </summary>
        void finish();

    }

    /// <summary>
    /// An interface for all actions which can be cancelled to restore the state before the action is executed.
    /// 
    /// This interface has to be used do define the behavior of a cancelable action. It adds all undo-methods again and defines a cancel Method
    /// </summary>
    interface ICancelableAction : IAction
    {
        /// <summary>
        /// cancels an action and cleans the changes that have been done on the underlying object
        /// </summary>
        void cancel ();

        // this seems odd because undo and cancel should undo all changes - but undo is not available in the floating stack until the action has been executed and the changes can be undone while the action is still in the floating stack (and not set to finished)
        /// <summary>
        /// indicates if the changes of this action have been canceled
        /// </summary>
        bool Canceled { get; }
    }

    /// <summary>
    /// Floating actions contain all changes in a image of the actual object (which is not associated with the real object). When the user cancels the changes, the changes are discarded but when the Actions are executed, the changes are set to  the real objects.
    /// </summary>
    interface IFloatingAction : IAction
    {
        /// <summary>
        /// Transfers the changes of this action on the real object and performs all actions that still are to be performed in order to set the action to finished
        /// </summary>
        /// <returns>true if the execution was successful, false if the execution failed and the action has been canceled</returns>
        bool execute ();
    }

    /// <summary>
    /// Actions that can be undone and redone without performing complicated operations
    /// </summary>
    interface IUndoableAction : IAction
    {
        /// <summary>
        /// Undoes the execution of the action - this method brings the underlying model back to the state before the action has been performed
        /// </summary>
        void undo();

        /// <summary>
        /// Repeats the field changes defined by the modified member variables of the action after an undo operation - this operation is complete such that all values are immediately set in the underlying model.
        /// 
        /// This method should not be called if undo has never been called before.
        /// </summary>
        void redo();

        /// <summary>
        /// returns he description text assigned by the DescriptionAttribute of the implemented class (undoable actions have to assign a description text in order to distinguish their tasks in the undo- and redo-menu-item
        /// </summary>
        /// <returns>the description assigned to a undoable action</returns>
        string Description { get; }

    }


    /// <summary>
    /// an action specialized for MouseEvents
    /// 
    /// This action is used to react when notified of a MouseEvent
    /// </summary>
    interface IMouseAction : IAction
    {
        /// <summary>
        /// reacts on a MouseEvent - every MouseEvent triggers a real Action to modify the results of this action in such a way that the final result will be the execution of the Action, was performed by the mouse. If the type of an MouseEvent is not supported by the Action, the parameters of this method are ignored. Note that in consequence some features, so only limited actions are executed when an unsupported MouseEvent occurs after a supported one in a sequence of MouseEvents.
        /// </summary>
        /// <param name="type">the type of the mouse event</param>
        /// <param name="e">the event arguments of the mouse event</param>
        void handleMouseEvent ( int type, MouseEventArgs e );
    }

    #endregion

}
