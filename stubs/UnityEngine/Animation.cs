// Stand-in for the Unity engine (UnityEngine) animation: an animator keeps its current state per
// layer, its bools and layer weights; Play sets the state at once (no transitions, no
// clips, no animation events). Values are kept in immutable collections so that a copied
// component never shares them with its original.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private ImmutableDictionary<int, string> _states = ImmutableDictionary<int, string>.Empty;
        private ImmutableDictionary<string, bool> _bools = ImmutableDictionary<string, bool>.Empty;
        private ImmutableDictionary<int, float> _layerWeights = ImmutableDictionary<int, float>.Empty;

        // Layer -1 means the base layer here.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _states = _states.SetItem(layer < 0 ? 0 : layer, stateName);
        }

        // A hash of 0 restarts the layer's current state; other hashes are kept as their number.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateNameHash != 0)
            {
                Play(stateNameHash.ToString(), layer, normalizedTime);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_states.GetValueOrDefault(layerIndex));
        }

        public void SetBool(string name, bool value)
        {
            _bools = _bools.SetItem(name, value);
        }

        public bool GetBool(string name)
        {
            return _bools.GetValueOrDefault(name);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _layerWeights = _layerWeights.SetItem(layerIndex, weight);
        }

        // The base layer weighs 1 and the others 0 until set.
        public float GetLayerWeight(int layerIndex)
        {
            return _layerWeights.TryGetValue(layerIndex, out float weight) ? weight : layerIndex == 0 ? 1f : 0f;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name)
        {
            return _name != null && _name == name;
        }
    }
}
