// Stand-in for DOTween's DOTweenAnimation: an animation with an id and a duration, nothing drawn;
// when it ends, on scaled time, it calls the hook that the scene sets.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public float duration = 1f;
        public Action onComplete;
        float left = -1f;

        public void DOPlayById(string id)
        {
            if (id == this.id) left = duration;
        }

        void Update()
        {
            if (left < 0f) return;
            left -= Time.deltaTime;
            if (left > 0f) return;
            left = -1f;
            onComplete?.Invoke();
        }
    }
}
