/*
 * A name-to-text table for triggers, shared by all callers because the dictionary is static, until
 * Clear empties it. Values are strings, and increment and decrement treat them as integers.
 */
using System;
using System.Collections.Generic;
using ParkingMania.States;
using Ixrivan.Engine.Attributes;
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using ParkingMania.Parts;
using ParkingMania.Debug;

namespace ParkingMania.Triggers
{
    public class Variables {
        private static readonly Dictionary<string, string> Vars = new Dictionary<string, string>();

        public Variables (){}

        /// <summary>
        /// The value, or null when the variable is not set.
        /// </summary>
        public static string GetVariable(string name) {
            string value;
            return Vars.TryGetValue(name, out value) ? value : null;
        }

        public static void SetVariable(string name, string value) {
            // Adds the name or overwrites its value.
            Vars[name] = value;
        }

        public static void IncrementVariable(string name) {
            // "5" becomes "6". A missing name or text that is not an integer, such as "abc", is
            // rethrown as VarException wrapping the original exception.
            try { Vars[name] = (Int32.Parse(Vars[name]) + 1).ToString(); } 
            catch (Exception e) { throw new ParkingMania.Debug.VarException(e); }
        }

        public static void DecrementVariable(string name) {
            try { Vars[name] = (Int32.Parse(Vars[name]) - 1).ToString(); } 
            catch (Exception e) { throw new ParkingMania.Debug.VarException(e); }
        }

        public static void Clear() { Vars.Clear(); }
    }
}
