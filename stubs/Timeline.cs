// Stand-in for Unity's Timeline package: a PlayableDirector only says that it plays, and the host
// does on its played event what the timeline's tracks and signals would do.
using System;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Component
    {
        public event Action<PlayableDirector> played;

        public void Play() => played?.Invoke(this);
    }
}
