/*
 * Keeps object definitions by name for lookup.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ParkingMania.Services.Data
{
    public class ObjectsData
    {
        private readonly Dictionary<string, ObjectData> _objects = new Dictionary<string,ObjectData>();

        public void AddRange(IEnumerable<ObjectData> objectsData)
        {
            foreach (ObjectData objectData in objectsData)
            {
                // A later object with the same name replaces the earlier one.
                _objects[objectData.Name] = objectData;
            }
        }

        public ObjectData this[string name]
        {
            // An unknown name throws, as Dictionary does.
            get { return _objects[name]; }
        }

        public void Clear()
        {
            _objects.Clear();
        }
    }
}
