/*
 * Base node of the location hierarchy in a hybrid automaton. It holds a name, own variables,
 * invariant, flow and init constraints, incoming and outgoing transitions, a father container, and
 * an optional group of alternatives that share the same father. Queries over outgoing transitions
 * report events and variable changes, and the ancestor helpers locate concurrent and
 * non-concurrent scopes. Copies are made by binary serialization in exportToFile, createFromFile
 * and Clone, and copied locations are renamed through generateNextFreeName so names stay distinct
 * in the tree. Most mutators call invalidate so the drawer redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HybridAutomaton.StringExtentions;
using System.Drawing;
using Automaton.Extentions;

namespace HybridAutomaton.Automaton {

    [Serializable()]
    public abstract class Location : Entity, ICloneable {
        /// <summary>
        /// Null until the first addAlternative call; the code checks for null before every use.
        /// </summary>
        private List<Location> m_alternatives;
        private List<string> m_ownVariables;
        /// <summary>
        /// Protected and settable directly so deserialized copies can be attached to a new father.
        /// </summary>
        protected ContainerLocation father;
        String m_name;
        ConstraintRef m_invariant;
        ConstraintRef m_flow;
        ConstraintRef m_init;
        protected List<Transition> m_inTransitions;
        protected List<Transition> m_outTransitions;

        internal abstract bool isFlat();

        // normalizes locations by adding "silent" events where necessary
        public virtual void normalize() {
            foreach (Transition t in m_outTransitions) {
                // An empty event label gets the name of the start location's highest
                // non-concurrent ancestor plus "_silent", so unlabeled transitions under the same
                // such ancestor share one label.
                if (t.events == "") {
                    t.events = t.start.highestNonConcurrentAncestor().name + "_silent";
                }
            }
        }

        // determines which events are relevant for synchronization, that is, they are 
        // used in the same automata or are synchronized with a global event
        internal virtual List<string> relevantSyncLabels() {
            List<string> result = new List<string>();
            // Collects the distinct event labels of all outgoing transitions, in first-seen order.
            foreach (Transition t in m_outTransitions) {
                foreach (string s in t.allEvents()) {
                    if (!result.Contains(s))
                        result.Add(s);
                }
            }
            return result;
        }

        public virtual List<string> allEvents() {
            List<string> result = new List<string>();
            foreach (Transition t in m_outTransitions) {
                // Only labels not already collected are appended, so the result contains each
                // event once.
                List<string> otherEvents = t.allEvents().FindAll(s => !result.Contains(s));
                otherEvents.ForEach(s => result.Add(s));
            }
            return result;
        }

        // returns true iff t is outgoing and changes the variable, or t starts below a different
        // highest non-concurrent ancestor and any outgoing transition changes the variable for t's events
        internal virtual bool changesVar(string var, Transition t) {
            // For an outgoing transition, the answer comes from that transition alone.
            if (m_outTransitions.Contains(t)) {
                return t.changesVar(var, t.allEvents());
            }
            // A transition starting under the same highest non-concurrent ancestor is never
            // affected by this location's other transitions.
            if (t.start.highestNonConcurrentAncestor() == highestNonConcurrentAncestor()) {
                return false;
            }
            // Otherwise this location changes var if any outgoing transition changes it for t's
            // events, which covers synchronizing transitions in other concurrent parts.
            return m_outTransitions.Exists(transition => transition.changesVar(var, t.allEvents()));
        }

        public bool hasAlternatives() {
            return m_alternatives != null && m_alternatives.Count != 0;
        }

        internal string altername() {
            // Without alternatives the plain name is used; the first member of a group gets its
            // name passed through makeFirstCapital, and every other member gets an empty string.
            return hasAlternatives() ? (isFirstAlt() ? name.makeFirstCapital() : "") : name;
        }

        bool isFirstAlt() {
            // The first member is the one whose name no alternative precedes under string.Compare;
            // for names "b", "a" and "c", only "a" qualifies.
            return hasAlternatives() && m_alternatives.TrueForAll(a => string.Compare(a.name, name) >= 0);
        }

        internal virtual List<List<string>> getAllAlternatives() {
            List<List<string>> result = new List<List<string>>();
            // Only the first member reports the group, so each group appears once, listing the
            // other members and then its own name.
            if (isFirstAlt()) {
                List<string> alternatives = new List<string>();
                foreach (Location l in m_alternatives) {
                    alternatives.Add(l.name);
                }
                alternatives.Add(name);
                result.Add(alternatives);
            }
            return result;
        }

        internal virtual List<string> getAllAlternames() {
            List<string> result = new List<string>();
            if (isFirstAlt()) {
                result.Add(altername());
            }
            return result;
        }

        public bool unique() {
            return !hasAlternatives() || isFirstAlt();
        }

        public Location firstAlt() {
            // Unique locations return themselves; otherwise the result is the alternative that is
            // unique, or null if none is.
            return unique() ? this : m_alternatives.Find(l => l.unique());
        }

        public IEnumerable<Location> alternatives() {
            return m_alternatives != null ? (IEnumerable<Location>)m_alternatives.AsReadOnly() : new List<Location>();
        }

        public bool addAlternative(Location alt) {
            if (m_alternatives == null) {
                m_alternatives = new List<Location>();
            }

            // Self, a location with a different father, and an already listed alternative are all
            // rejected; the Contains check also ends the mutual recursion that follows.
            if (alt != this && alt.Father == Father && !(m_alternatives.Contains(alt))) {
                m_alternatives.Add(alt);
                // Registering the reverse link and adding alt to each existing member makes the
                // relation symmetric across the group.
                alt.addAlternative(this);
                foreach (Location a in m_alternatives) {
                    a.addAlternative(alt);
                }
                return true;
            }
            return false;
        }

        public void removeAlternative(Location alt) {
            if (m_alternatives == null) {
                return;
            }
            if (m_alternatives.Contains(alt)) {
                m_alternatives.Remove(alt);
                // Removal is propagated in the same mutual way as addAlternative.
                alt.removeAlternative(this);
                foreach (Location a in m_alternatives) {
                    a.removeAlternative(alt);
                }
            }
        }

        public void removeAlternatives() {
            if(m_alternatives != null && m_alternatives.Count > 0) {
                // Delegates to removeAlternative on the first listed alternative, passing this
                // location.
                m_alternatives[0].removeAlternative(this);
            }
        }

        public void exportToFile(string filename) {
            System.IO.FileStream fileStream = null;
            // Alternatives are kept aside so the serialized graph does not include the alternative
            // links.
            List<Location> tempList = m_alternatives;

            try {

                fileStream = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);

                // Cleared only after the file opens; the finally block restores the list even when
                // opening or serialization throws.
                m_alternatives = null;

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(fileStream, this);
            }
            finally {
                m_alternatives = tempList;
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        public static Location createFromFile(string filename, ContainerLocation newFather) {
            Location result = null;
            System.IO.FileStream fileStream = null;

            try {
                fileStream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // ModelBinder controls how types named in the stream are resolved during
                // deserialization.
                bf.Binder = new ModelBinder();

                result = (Location)bf.Deserialize(fileStream);
                // The father is set before renaming, so generateNextFreeName checks names against
                // the destination tree; a null newFather leaves names unchanged.
                result.father = newFather;
                // the children are renamed too, as Clone does
                result.generateNewNames();
                // The location is attached only after renaming, so name checks cannot collide with
                // the copy's own name.
                if (newFather != null)
                    newFather.addChild(result);
                (result.root() as ContainerLocation)?.invalidateChildren();
            }
            finally {
                if (fileStream != null)
                    fileStream.Close();
            }

            return result;
        }

        public object Clone() {
            // Alternative links are excluded from the copy in the same way as in exportToFile.
            List<Location> tempList = m_alternatives;
            m_alternatives = null;

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try {
                bf.Serialize(stream, this);
            }
            finally {
                // Restored in finally so a failed serialization does not leave this location
                // without its alternatives.
                m_alternatives = tempList;
            }

            stream.Position = 0;
            object objectClone = bf.Deserialize(stream);
            stream.Close();

            Location clone = objectClone as Location;

            // The copy's descendants are renamed, and its own name is then derived from the
            // original's name while the original is still in the tree. For example, "Tank" becomes
            // "TankA".
            clone.generateNewNames();
            // Overwrites the name set by generateNewNames with one derived from the original
            // location.
            clone.name = generateNextFreeName();
            clone.father = Father;
            if(Father != null) {
                Father.addChild(clone);
            }
            (root() as ContainerLocation).invalidateChildren();

            // Returns the same object as clone, already attached to the original's father.
            return objectClone;
        }

        internal virtual void generateNewNames() {
            name = generateNextFreeName();
        }

        public virtual bool hasChildWithName(string _name) {
            return m_name == _name;
        }

        protected string generateNextFreeName() {
            // A name splits where its remaining tail equals its own upper-case form: "TankB" gives
            // base "Tank" and postfix "B", "Tank1" gives postfix "1", and "Tank" has no split.
            string basename = name;
            string postfix = "";
            for(int i = 1; i < name.Length; ++i) {
                if(name.Substring(i).ToUpper() == name.Substring(i)) {
                    basename = name.Substring(0, i);
                    postfix = name.Substring(i);
                    break;
                }
            }

            // Checks the whole tree from the root; a location without a father keeps its current
            // name.
            while(Father != null && root().hasChildWithName(basename + postfix)) {
                postfix = generateNextPostfix(postfix);
            }
            return basename + postfix;
        }

        private string generateNextPostfix(string postfix) {
            StringBuilder result = new StringBuilder(postfix);
            // The rightmost letter from A to Y is incremented, so "A" becomes "B" and "AY" becomes
            // "AZ".
            for(int i = postfix.Length - 1; i >= 0; --i) {
                if(result[i] >= 'A' && result[i] < 'Z') { // do not allow 'Z'
                    ++result[i];
                    return result.ToString();
                }
            }
            // With no letter left to increment, "A" is prepended: "" gives "A", "Z" gives "AZ",
            // and "1" gives "A1".
            return "A" + result.ToString();
        }

        public Location(string _name, ContainerLocation _father) {
            m_name = _name;
            father = _father;
            m_ownVariables = new List<string>();
            m_inTransitions = new List<Transition>();
            m_outTransitions = new List<Transition>();
            m_flow = new ConstraintRef(new ConstantConstraint(true));
            m_invariant = new ConstraintRef(new ConstantConstraint(true));
            m_init = new ConstraintRef(new ConstantConstraint(true));

            // Registering with the father here means every constructed location is a child of its
            // father immediately.
            if (father != null) {
                father.addChild(this);
            }
        }

        public Location root() {
            return Father == null ? this : Father.root();
        }

        public virtual Location highestConcurrentAncestor() {
            // At this level the call only climbs to the father; the root returns null.
            return Father == null ? null : Father.highestConcurrentAncestor();
        }

        public Location highestNonConcurrentAncestor() {
            // Gives the ancestor-or-self whose father is the highest concurrent ancestor. If that
            // ancestor is null or never reached, the result is null.
            return Father == null ? null : highestAncestorUpTo(highestConcurrentAncestor());
        }

        public Location highestAncestorUpTo(Location up) {
            if (Father == null) {
                return null;
            }
            // Returns the location directly below up on the path from this location, which can be
            // this location itself.
            return Father == up ? this : Father.highestAncestorUpTo(up);
        }

        public virtual AnchorPoint getAnchorPointAt(Point p) {
            foreach (Transition t in outTransitions) {
                AnchorPoint temp_result;
                if ((temp_result = t.getAnchorPoint(p)) != null) {
                    return temp_result;
                }
            }
            return null;
        }

        public virtual void delete() {
            invalidate();

            if (father != null)
                father.removeChild(this);
            // Iterates over copies so the lists can change while each transition is deleted.
            new List<Transition>(m_inTransitions).ForEach(t => { t.delete(); });
            new List<Transition>(m_outTransitions).ForEach(t => { t.delete(); });
        }

        public void removeTransition(Transition t) {
            invalidate();

            m_inTransitions.Remove(t);
            m_outTransitions.Remove(t);
        }

        public void addIncomingTransition(Transition transition) {
            invalidate();

            m_inTransitions.Add(transition);
        }

        public void addOutgoingTransition(Transition transition) {
            invalidate();

            m_outTransitions.Add(transition);
        }

        #region Properties

        public IList<string> ownVariables {
            get { return m_ownVariables.AsReadOnly(); }
            set {
                // Replaces the contents in place, keeping the same list instance behind the
                // read-only view.
                m_ownVariables.Clear();
                m_ownVariables.AddRange(value);
            }
        }

        public virtual IList<string> variables {
            get { return m_ownVariables.AsReadOnly(); }
        }

        public List<string> inheritedVariables() {
            // The own variables of each ancestor are appended up to the root; duplicates are not
            // removed.
            return father == null ? new List<string>() : father.allVariables();
        }

        public List<string> allVariables() {
            List<string> allVariables = new List<string>();
            allVariables.AddRange(m_ownVariables);
            // Own variables come first, followed by inherited ones.
            allVariables.AddRange(inheritedVariables());
            return allVariables;
        }

        public Location locationAt(Point p) {
            return ((LocationDrawer)drawer).locationAt(p);
        }

        public Transition determineActiveTransition(Point p) {
            return ((LocationDrawer)drawer).transitionAt(p);
        }

        /// The father of this location.
        public ContainerLocation Father {
            get { return father; }
        }

        public virtual void deactivateTransitions() {
            invalidate();

            m_outTransitions.ForEach(t => { t.active = false; });
        }

        //Checks whether this location is initial within its father
        internal bool Initial {
            get { 
                // The root and every child of a concurrent location are always initial; otherwise
                // the location must equal the initial of its ComposedLocation father.
                return father == null || father is ConcurrentLocation ? true : (father as ComposedLocation).initial == this;
            }
        }

        public string name {
            get { return m_name; }
            set {
                invalidate();
                m_name = value;
            }
        }

        public IList<Transition> outTransitions {
            get { return m_outTransitions.AsReadOnly(); }
        }

        public IList<Transition> inTransitions {
            get { return m_inTransitions.AsReadOnly(); }
        }

        public ConstraintRef invariant {
            get { return m_invariant; }
            set {
                m_invariant = value;
                invalidate();
            }
        }

        public ConstraintRef flow {
            get { return m_flow; }
            set {
                m_flow = value;
                invalidate();
            }
        }

        public ConstraintRef init {
            get { return m_init; }
            set {
                m_init = value;
                invalidate();
            }
        }

        public bool collapsed {
            get { return ((LocationDrawer)drawer).Collapsed; }
            set { 
                ((LocationDrawer)drawer).Collapsed = value;
            }
        }

        public virtual bool Active {
            // Only one location is active at a time: the one stored in LocationManager.
            get { return LocationManager.GetInstance().activeLocation == this; }
            set {
                // Assigning the current value does nothing, so the manager is notified only on a
                // real change.
                if (value != Active) {
                    invalidate();
                    LocationManager.GetInstance().activateLocation(this, value);
                }
            }
        }

        #endregion Properties
    }
}
