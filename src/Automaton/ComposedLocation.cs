/*
 * Container location with one designated initial child, which must be one of its children or null.
 * The first child added becomes initial automatically, and removing the initial child clears it.
 * Flatness also requires the direct father to be a concurrent location.
 */
using System;
using System.Linq;

namespace HybridAutomaton.Automaton {
    [Serializable()]
    public class ComposedLocation : ContainerLocation {

        private Location m_initial;

        public Location initial {
            get { return m_initial; }
            set {
                // A non-null initial must already be a child, so callers must add a location with
                // addChild before assigning it here.
                if (value != null && !m_children.Contains(value))
                    throw new ArgumentException();
                m_initial = value;
            }
        }

        public override void addChild(Location child) {
            base.addChild(child);
            // The count is 1 only after the first child is added, so later additions keep the
            // chosen initial; base.addChild ignores duplicates.
            if (children().Count == 1)
                initial = child;
        }

        public override bool removeChild(Location child) {
            // Cleared first so initial never points to a location that is no longer a child.
            if (child == initial) initial = null;
            return base.removeChild(child);
        }

        //a composed location is flat only if it lies directly inside a concurrent
        //location and its own constraints and children are flat
        internal override bool isFlat() {
            return (Father is ConcurrentLocation) && base.isFlat();
        }

        public ComposedLocation(string name, ContainerLocation father) :
            base(name, father) {
            drawer = new ComposedLocationDrawer(this);
            m_initial = null;
        }
    }
}
