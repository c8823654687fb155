// Stand-in for Unity's Animator and StateMachineBehaviour: the host gives each animator its states
// (a name, the parameter value that enters it, a length and its behaviours); a state plays for its
// length, then its behaviours' OnStateExit run and the animator goes back to idle. Not Unity.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal class State
        {
            public string name, parameter;
            public int value;
            public float length;
            public StateMachineBehaviour[] behaviours;
        }

        List<State> states = new List<State>();
        Dictionary<string, int> parameters = new Dictionary<string, int>();
        float elapsed;
        internal State current;

        public void AddState(string name, string parameter, int value, float length, params StateMachineBehaviour[] behaviours) =>
            states.Add(new State { name = name, parameter = parameter, value = value, length = length, behaviours = behaviours });

        public void SetInteger(string name, int value)
        {
            parameters.TryGetValue(name, out int old);
            parameters[name] = value;
            State next = old == value ? null : states.Find(s => s.parameter == name && s.value == value);
            if (next == null) return;
            current = next;
            elapsed = 0;
        }

        public void SetBool(string name, bool value) => SetInteger(name, value ? 1 : 0);

        public static int StringToHash(string name) => (int)Crc32.Compute(Encoding.UTF8.GetBytes(name));

        internal override void Tick()
        {
            if (current == null || (elapsed += Time.deltaTime) < current.length) return;
            State left = current;
            current = null;
            var info = new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + left.name) };
            foreach (StateMachineBehaviour b in left.behaviours) b.OnStateExit(this, info, 0);
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, int>();
            copy.current = null;
            return copy;
        }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }
}
