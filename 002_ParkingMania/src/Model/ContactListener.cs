using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;

namespace ParkingMania.Model
{
    /// <summary>
    /// A contact that began in the level's last update: the body, what it hit and where.
    /// </summary>
    public struct ContactEvent
    {
        public Body m_body;
        public Body m_other;
        public Manifold m_manifold;
    }

    /// <summary>
    /// The contacts the cars of the level being played began in its last update.
    /// </summary>
    public class ContactListener
    {
        private readonly List<ContactEvent> _events = new List<ContactEvent>();

        public bool HasContactEvents { get { return _events.Count > 0; } }

        public List<ContactEvent> GetContactEvents(Body body)
        {
            return _events.Where(e => e.m_body == body).ToList();
        }

        internal void Add(Body body, Body other, Contact contact)
        {
            _events.Add(new ContactEvent { m_body = body, m_other = other, m_manifold = contact.Manifold });
        }

        internal void Clear()
        {
            _events.Clear();
        }
    }
}
