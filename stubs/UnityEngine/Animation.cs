// Stand-in for Unity's Animator: no animation runs; it records the triggers and bools it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        // Stand-in only: every trigger set, in order, for tests to read.
        public List<string> Triggers { get; } = new List<string>();

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool value) && value; }
    }
}
