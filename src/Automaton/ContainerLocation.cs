/*
 * Abstract location that owns an ordered list of child locations and makes most queries recursive.
 * Event lists, sync labels, alternative groups, variables, variable changes, flatness, name lookup
 * and anchor lookup combine this location's own result with every child's result. Moving it along
 * X or Y shifts each child by the same amount, and invalidation walks the whole subtree. A
 * container built with a null father registers itself as the root with LocationManager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton {
    [Serializable()]
    public abstract class ContainerLocation : Location {
        /// <summary>
        /// Children in insertion order; addChild keeps entries distinct.
        /// </summary>
        protected List<Location> m_children;

        // determines which events are relevant for synchronization, that is, they are 
        // used in the same automata or are synchronized with a global event
        internal override List<string> relevantSyncLabels() {
            // Starts from this location's own outgoing-transition labels, then appends each
            // child's labels that are not yet present, so the result has no duplicates.
            List<string> result = base.relevantSyncLabels();
            foreach (Location l in m_children) {
                foreach (string s in l.relevantSyncLabels()) {
                    if (!result.Contains(s))
                        result.Add(s);
                }
            }
            return result;
        }

        //Recursive renaming of this location and all of its children
        internal override void generateNewNames() {
            // Children are renamed before this location itself.
            foreach (Location l in m_children) {
                l.generateNewNames();
            }
            base.generateNewNames();
        }

        /// <summary>
        /// Each entry is one alternative group reported by its first member, collected from this
        /// location and then from all descendants in child order.
        /// </summary>
        internal override List<List<string>> getAllAlternatives() {
            List<List<string>> result = new List<List<string>>();
            result.AddRange(base.getAllAlternatives());
            foreach (Location l in m_children) {
                result.AddRange(l.getAllAlternatives());
            }
            return result;
        }

        internal override List<string> getAllAlternames() {
            List<string> result = new List<string>();
            result.AddRange(base.getAllAlternames());
            foreach (Location l in m_children) {
                result.AddRange(l.getAllAlternames());
            }
            return result;
        }

        public override IList<string> variables {
            get {
                List<IEnumerable<string>> otherEnumerables = new List<IEnumerable<string>>();
                foreach (Location l in m_children) {
                    otherEnumerables.Add(l.variables);
                }

                // Merges own variables with each child's variable list through UnionMultiple,
                // recursively covering the whole subtree.
                return base.variables.UnionMultiple(otherEnumerables);
            }
        }

        public IEnumerable<string> unchangedVars(Transition t) {
            // Returns the variables that neither this location nor any descendant changes for
            // transition t, per changesVar.
            return variables.FindAll(var => !changesVar(var, t));
        }


        internal override bool changesVar(string var, Transition t) {
            // True when this location's own check or any child's check reports a change, so the
            // test covers the whole subtree.
            return base.changesVar(var, t) || m_children.Exists(c => c.changesVar(var, t));
        }

        public override List<string> allEvents() {
            List<IEnumerable<string>> listOfEventLists = new List<IEnumerable<string>>();
            m_children.ForEach(child => { listOfEventLists.Add(child.allEvents()); });

            // Merges own outgoing-transition events with the events of every child subtree.
            return base.allEvents().UnionMultiple(listOfEventLists);
        }

        // normalizes locations by calling the normalize function of all children
        // and calling the virtual function of Location
        public override void normalize() {
            foreach (Location l in children()) {
                l.normalize();
            }
            base.normalize();
        }

        // returns true if and only if no invariant or flow in this location and its children
        // uses constraints 
        internal override bool isFlat() {
            // A constant invariant and flow alone are not enough: every child must also report
            // flat.
            return invariant.constraint is ConstantConstraint &&
                flow.constraint is ConstantConstraint &&
                m_children.TrueForAll(c => c.isFlat());
        }

        public void invalidateChildren() {
            // Containers recurse into their own children; simple locations are invalidated
            // directly.
            invalidate();
            m_children.FindAll(c => (c is ContainerLocation)).ForEach(
                c => {
                    (c as ContainerLocation).invalidateChildren();
                });

            m_children.FindAll(c => (c is SimpleLocation)).ForEach(
                c => {
                    c.invalidate();
                });
        }

        public IList<Location> children() {
            // Read-only wrapper, so callers must use addChild and removeChild to change
            // membership.
            return m_children.AsReadOnly();
        }

        public override AnchorPoint getAnchorPointAt(Point p) {
            // Anchors on this location's own outgoing transitions are found before any child's.
            AnchorPoint result = base.getAnchorPointAt(p);
            if (result == null) {
                AnchorPoint temp_result;
                // Exists stops at the first child returning a non-null anchor; the predicate
                // assigns that anchor to result as a side effect, and the second comparison is
                // then always true. If no child matches, result stays null.
                m_children.Exists(c => (temp_result = c.getAnchorPointAt(p)) != null && (result = temp_result) != null);
            }
            return result;
        }

        public override void deactivateTransitions() {
            // Children are deactivated before this location's own outgoing transitions.
            m_children.ForEach(c => { c.deactivateTransitions(); });
            base.deactivateTransitions();
        }

        public override bool hasChildWithName(string _name) {
            return base.hasChildWithName(_name) || m_children.Exists(c => c.hasChildWithName(_name));
        }

        public override void delete() {
            base.delete();
        }

        public virtual void addChild(Location child) {
            // Adding a location that is already a child does nothing.
            if (!m_children.Contains(child))
                m_children.Add(child);
        }

        public virtual bool removeChild(Location child) {
            // Returns false when child was not in the list.
            return m_children.Remove(child);
        }

        public override int X {
            get {
                return base.X;
            }
            set {
                // Invalidates the old position before moving.
                invalidateChildren();
                int old_x = X;
                base.X = value;
                // The difference is measured from X as read back after assignment, so children
                // follow whatever position base actually stored. For example, old X 40 and stored
                // 50 move every child by 10.
                int difference = X - old_x;
                m_children.ForEach(delegate(Location c) {
                    c.X += difference;
                });
            }
        }

        public override int Y {
            get {
                return base.Y;
            }
            set {
                invalidateChildren();
                int old_y = Y;
                base.Y = value;
                // Same delta rule as X: children shift by the change actually stored for Y.
                int difference = Y - old_y;
                m_children.ForEach(delegate(Location c) {
                    c.Y += difference;
                });
            }
        }

        //Constructor should initialize the Children list
        public ContainerLocation(string name, ContainerLocation father)
            : base(name, father)  {
            // Created after the base constructor has run; that constructor registers this location
            // with its father, not with this list.
            m_children = new List<Location>();
        
            if(father == null) {
                // A container with no father becomes the root for LocationManager; each such
                // construction replaces the previous root.
                LocationManager.GetInstance().rootLocation = this;
            }
        }
    }
}
