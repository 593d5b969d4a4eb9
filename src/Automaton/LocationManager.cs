using System;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace HybridAutomaton.Automaton
{
    [Serializable]
    public class LocationManager
    {
        private static LocationManager s_control = null;
        private Location m_selectedLocation;
        private Location m_activeLocation;
        private ContainerLocation m_rootLocation;
        private Transition m_activeTransition;

        public string[] toHyTech()
        {
            return new HyTechConverter(rootLocation as ConcurrentLocation).execute();
        }

        public string[] ToCLP()
        {
            return new HierSwiConverter(rootLocation).execute();
        }
        private static void saveToStream(Stream stream)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, s_control);
        }

        private static void loadFromStream(Stream stream)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ModelBinder();
            s_control = (LocationManager)bf.Deserialize(stream);
            // set the Father for the Children after deserilaization; an empty canvas has no root
            if (s_control.rootLocation != null)
                s_control.rootLocation.invalidateChildren();
        }

        /**
         * Singleton-Pattern: GetInstance
         * */
        public static LocationManager GetInstance()
        {
            if (s_control != null) return s_control;

            return s_control = new LocationManager();
        }

        /* Help-Functions */

        public static void clear()
        {
            s_control = new LocationManager();
        }

        public static void save(string filename)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
                saveToStream(stream);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        public static void load(string filename)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                loadFromStream(stream);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /**
         * checks wether the rootLocation is not null and calls its isFlat function otherwise
         * returns false.
         */
        public bool isFlat()
        {
            return m_rootLocation == null || m_rootLocation.isFlat();
        }

        /* Ermitteln das Objket, das sich beim Mausklick unter dem Mauszeiger befindet */
        public Entity entityAt(Point p)
        {
            if (m_rootLocation == null) return null; // no initialized

            Entity e = m_rootLocation.getAnchorPointAt(p); // try to find accepted transition-point
            if (e == null) // else try to find loction
                e = locationAt(p);

            return e;
        }

        public Location locationAt(Point p)
        {
            if (m_rootLocation == null) return null;
            return m_rootLocation.locationAt(p);
        }

        public bool hasRootLocation()
        {
            return (!(m_rootLocation == null));
        }

        public void removeLocation(Location l)
        {
            if (l == m_rootLocation) // wenn es ist rootLocation
            {
                m_rootLocation = null;
            }
            if (m_activeLocation == l) // wenn Location aktiv ist
            {
                m_activeLocation = null;
            }

            // es ist wirklich notwendig
            l.delete();
        }

        // hier werden schon IF-Pruefungen durchgefuehrt
        public void activateLocation(Location l, bool active)
        {
            if (active)
            { // jetzt ist die location aktiv
                m_activeLocation = l;
            }
            else if (l == m_activeLocation)
            {   // jetzt ist die location NICHT aktiv. aber m_activeLocation ist diese location,
                // also soll m_activeLocation auch NULL sein jetzt
                m_activeLocation = null;
            }
        }

        // hier werden schon IF-Pruefungen durchgefuehrt
        public void activateTransition(Transition t, bool active)
        {
            if (active)
            { // jetzt ist die Uebergang aktiv
                m_activeTransition = t;
            }
            else if (t == m_activeTransition)
            {   // jetzt ist die Uebergank NICHT aktiv. aber m_activeTransition ist s.
                // also soll m_activeTransition auch NULL sein jetzt
                m_activeTransition = null;
            }
        }


        /* Pruefen, wo die Maus ist? Ist irgendwo Uebergang? 
         * Von welcher location aus geht dieser Uebergang? Diese Location markieren */
        public void determineActiveTransition(Point p)
        {
            if (m_rootLocation == null)
            {
                m_activeTransition = null;
                return;
            }
            m_activeTransition = m_rootLocation.determineActiveTransition(p);
        }

        /* Pruefe, ist eine Location unter dem Mauszeiger */
        public void determineActiveLocation(Point p)
        {
            Location el = selectedLocation ?? locationAt(p);
            if (el != null)
                el.Active = true;
        }

        public Location activeLocation
        {
            get { return m_activeLocation; }
        }

        public Transition activeTransition
        {
            get { return m_activeTransition; }
        }

        public ContainerLocation rootLocation
        {
            get { return m_rootLocation; }
            set { m_rootLocation = value; }
        }

        /* Abspeicher-Variable zum Abspeichern von aktuellem Objekt */
        public Location selectedLocation
        {
            set { m_selectedLocation = value; }
            get { return m_selectedLocation; }
        }

        private LocationManager()
        {
        }
    }

    [Serializable]
    public class AnchorPoint : Entity
    {
        private Transition transition;

        public AnchorPoint(Transition _t, Point point)
        {
            this.transition = _t;
            _t.addAnchor(this);

            drawer = new AnchorPointDrawer(this, new Rectangle(point.X - 5, point.Y - 5, 10, 10));
        }

        /* Referenz auf Uebergang, dem der Haltepunkt gehoert */
        internal Transition Transition
        {
            get { return transition; }
        }

        public void delete()
        {
            this.Transition.removeAnchor(this);
        }
    }
}
